// Stand-in for UnityEngine's Object: identity, Unity's null rule, Destroy, Instantiate (tree copy) and FindObject(s)OfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name = "";
        internal bool m_Destroyed;
        internal bool m_Dying;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return m_Destroyed;
            }
            Object o = other as Object;
            return !ReferenceEquals(o, null) && this == o;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        #region Destroy

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            EngineLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null) && target is Component c)
            {
                go = c.gameObject;
            }
            if (!IsNull(go))
            {
                // Unity applies DontDestroyOnLoad only to root objects and warns about any other;
                // here a child object marks the root of its hierarchy instead.
                go.transform.RootTransform().gameObject.m_DontDestroyOnLoad = true;
            }
        }

        #endregion

        #region Find

        public static T FindObjectOfType<T>()
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>
        /// Unity's generic version takes only UnityEngine.Object types, but here T may be any type,
        /// an interface included, matched against the active GameObjects themselves and each live
        /// component on them.
        /// </summary>
        public static T[] FindObjectsOfType<T>()
        {
            List<T> result = new List<T>();
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T g)
                {
                    result.Add(g);
                    continue;
                }
                foreach (Component c in go.m_Components)
                {
                    if (!c.m_Destroyed && c is T t)
                    {
                        result.Add(t);
                    }
                }
            }
            return result.ToArray();
        }

        #endregion

        #region Instantiate

        public static Object Instantiate(Object original)
        {
            return CloneObject(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)CloneObject(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)CloneObject(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)CloneObject(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)CloneObject(original, parent, true, position, rotation);
        }

        private static Object CloneObject(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (ReferenceEquals(source, null) && original is Component comp)
            {
                source = comp.gameObject;
            }
            if (ReferenceEquals(source, null))
            {
                // A plain asset (texture, material...): a shallow copy with its own identity.
                Object copy = (Object)original.MemberwiseClone();
                copy.m_Name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CopyNode(source, map);
            List<KeyValuePair<object, object>> pairs = new List<KeyValuePair<object, object>>(map);
            foreach (KeyValuePair<object, object> pair in pairs)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, map);
                }
            }
            clone.name = source.name + "(Clone)";
            clone.RegisterTree();
            if (parent != null)
            {
                clone.transform.SetParent(parent, false);
            }
            if (placed)
            {
                clone.transform.position = position;
                clone.transform.rotation = rotation;
            }
            if (clone.activeInHierarchy)
            {
                EngineLoop.Activate(clone);
            }
            return original is Component c2 ? (Object)map[c2] : clone;
        }

        private static GameObject CopyNode(GameObject src, Dictionary<object, object> map)
        {
            GameObject dst = GameObject.CreateDetached(src.name, src.transform is RectTransform);
            map[src] = dst;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.m_ActiveSelf = src.m_ActiveSelf;
            src.transform.CopyLocalTo(dst.transform);
            map[src.transform] = dst.transform;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                Component copy = (Component)CreateFresh(c.GetType());
                if (c is Behaviour b)
                {
                    ((Behaviour)copy).m_Enabled = b.m_Enabled;
                }
                dst.AttachDetached(copy);
                map[c] = copy;
            }
            for (int i = 0; i < src.transform.childCount; i++)
            {
                GameObject child = CopyNode(src.transform.GetChild(i).gameObject, map);
                child.transform.AttachToParent(dst.transform);
            }
            return dst;
        }

        private static object CreateFresh(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        // Marks a field value that is not copied: the fresh instance keeps what its constructor gave it.
        private static readonly object s_KeepFresh = new object();

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && !IsCoreType(t); t = t.BaseType)
            {
                // A script's private fields are copied only when serialized ([SerializeField]), as Unity's clone
                // does; the stand-in's own components copy all their state.
                bool script = t.Assembly != typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unity's serializer also skips readonly fields, so in Unity the clone keeps
                    // the value from its field initializer; this copy still sets a script's public
                    // readonly fields.
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)
                        || (script && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    object value = CopyValue(f.GetValue(from), f.FieldType, map);
                    if (!ReferenceEquals(value, s_KeepFresh))
                    {
                        f.SetValue(to, value);
                    }
                }
            }
        }

        private static bool IsCoreType(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
        }

        private static object CopyValue(object value, Type declared, Dictionary<object, object> map)
        {
            // A null array, List or [Serializable] class value stays null here, whereas Unity's
            // serializer gives the clone an empty array or list, or a new instance of the class.
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string)
            {
                return value;
            }
            if (value is Delegate)
            {
                return s_KeepFresh;
            }
            // Through this map, a plain object shared by two fields stays shared in the clone;
            // Unity's default serialization, without [SerializeReference], gives each field its
            // own copy.
            if (map.TryGetValue(value, out object done))
            {
                return done;
            }
            if (t.IsArray)
            {
                Type elem = t.GetElementType();
                if (typeof(Delegate).IsAssignableFrom(elem))
                {
                    return s_KeepFresh;
                }
                Array src = (Array)value;
                Array dst = Array.CreateInstance(elem, src.Length);
                map[value] = dst;
                for (int i = 0; i < src.Length; i++)
                {
                    object v = CopyValue(src.GetValue(i), elem, map);
                    dst.SetValue(ReferenceEquals(v, s_KeepFresh) ? null : v, i);
                }
                return dst;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type elem = t.GetGenericArguments()[0];
                if (typeof(Delegate).IsAssignableFrom(elem))
                {
                    return s_KeepFresh;
                }
                IList dst = (IList)Activator.CreateInstance(t);
                map[value] = dst;
                foreach (object item in (IList)value)
                {
                    object v = CopyValue(item, elem, map);
                    dst.Add(ReferenceEquals(v, s_KeepFresh) ? null : v);
                }
                return dst;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !IsFrameworkType(t))
            {
                object dst = CreateFresh(t);
                map[value] = dst;
                CopyFields(value, dst, map);
                return dst;
            }
            return s_KeepFresh;
        }

        private static bool IsFrameworkType(Type t)
        {
            string asm = t.Assembly.GetName().Name;
            return asm == "System.Private.CoreLib" || asm.StartsWith("System.", StringComparison.Ordinal) || asm.StartsWith("Microsoft.", StringComparison.Ordinal);
        }

        #endregion
    }
}
