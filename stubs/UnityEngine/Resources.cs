// Stand-in for UnityEngine's Resources: loads prefabs (JSON) and placeholder art from Assets/Resources of the checkout.
//
// Files under Assets/Resources, found by path without extension (case-insensitively, like Unity):
//   <path>.prefab.json -> GameObject (a template: inactive, out of the scene, its scripts not awoken; Instantiate it)
//   <path>.png         -> Texture2D / Texture, or a Sprite (whole image, pivot at the centre); size from the PNG header,
//                         1x1 when the file is empty
//   <path>.mat         -> Material (Sprites/Default shader; the content is not read)
//   <path>.wav         -> AudioClip (the content is not read)
// An untyped Load(path) tries the prefab first, then the texture, material and clip.
//
// Prefab node format (the file holds the root node):
//   {
//     "name": "Root",                  optional; the root defaults to the file name, other nodes to "GameObject"
//     "active": true,                  optional, default true (activeSelf)
//     "tag": "Player",                 optional, default "Untagged"
//     "layer": 5,                      optional, a number or a layer name ("UI")
//     "rect": true,                    optional: the node's Transform is a RectTransform
//     "components": {                  type name (simple or full) -> member values; "Name#2" adds a second one
//       "Transform": { "localPosition": [0, 1, 0], "localScale": [1, 1, 1] },
//       "RectTransform": { "anchoredPosition": [0, 0], "sizeDelta": [200, 80], "pivot": [0.5, 0.5] },
//       "SomeScript": { "speed": 2.5, "mode": "Fast", "target": "Body/Head", "icon": "goods/fish" }
//     },
//     "children": [ { ...node... } ]
//   }
// "Transform"/"RectTransform" set the node's own transform ("RectTransform" also makes it one). Members are fields or
// settable properties, public or private, inherited too, set in the order written. Values:
//   numbers, booleans, strings; enums by name ("A, B" for flags) or number;
//   Vector2/Vector3/Vector4/Quaternion/Color/Rect (any struct with a constructor of N floats) as an array of N numbers,
//   or any struct as an object of its fields;
//   GameObject: a path relative to the prefab root ("" = the root, "a/b" = a descendant), or "@res/path" = a prefab
//   loaded from Resources; a Component (or interface) field: that object's component of the field's type;
//   Sprite, Texture2D, Texture, Material, AudioClip (any other Object): a Resources path;
//   arrays and List<T> of any of these: JSON arrays; a nested [Serializable] class: a JSON object of its members.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Resources paths are mapped to files under the project's Assets/Resources. KindsFor picks, in
    /// a fixed order, the asset kinds a requested type can take. LoadKind resolves the path plus
    /// that kind's extension, matching case-insensitively through ResolvePath, then builds the
    /// asset and caches it under the kind and the lowercased path, so repeated loads give the same
    /// object. PrefabBuilder works in two passes: BuildNode first creates the whole tree and queues
    /// each component's JSON, then Build applies all member values, so a reference may name a node
    /// written later in the file. Component types are looked up by name in an index of the loaded
    /// assemblies.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;

        public Object asset
        {
            get { return m_Asset; }
        }
    }

    public static class Resources
    {
        private enum Kind
        {
            Prefab,
            Texture,
            Sprite,
            Material,
            Clip
        }

        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        private static string ResourcesRoot
        {
            get { return Application.ProjectRoot + "/Assets/Resources"; }
        }

        #region Unity API

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return LoadAll(path, typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            path = path.Trim('/');
            List<Object> result = new List<Object>();
            string dir = ResolvePath(path, true);
            if (dir == null)
            {
                Object single = Load(path, systemTypeInstance);
                if (single != null)
                {
                    result.Add(single);
                }
                return result.ToArray();
            }
            string root = ResolvePath("", true);
            List<string> files = Directory.EnumerateFiles(dir, "*", SearchOption.AllDirectories)
                .Select(f => f.Substring(root.Length).TrimStart('/'))
                .OrderBy(f => f, StringComparer.Ordinal)
                .ToList();
            foreach (string file in files)
            {
                foreach (Kind kind in KindsFor(systemTypeInstance))
                {
                    string ext = Extension(kind);
                    if (file.EndsWith(ext, StringComparison.OrdinalIgnoreCase))
                    {
                        Object asset = LoadKind(file.Substring(0, file.Length - ext.Length), kind, systemTypeInstance);
                        if (asset != null)
                        {
                            result.Add(asset);
                            break;
                        }
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// The asset is loaded before this returns, so the request is already complete, unlike
        /// Unity, which loads in the background.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            return new ResourceRequest { m_Asset = Load(path, type) };
        }

        /// <summary>
        /// Nothing is unloaded here, and the cache keeps every loaded asset, unlike Unity, which
        /// frees assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }

        #endregion

        #region Loading

        internal static Object Load(string path, Type type)
        {
            path = path.Trim('/');
            foreach (Kind kind in KindsFor(type))
            {
                Object asset = LoadKind(path, kind, type);
                if (asset != null)
                {
                    return asset;
                }
            }
            return null;
        }

        private static IEnumerable<Kind> KindsFor(Type type)
        {
            if (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type))
            {
                yield return Kind.Prefab;
            }
            if (type.IsAssignableFrom(typeof(Texture2D)))
            {
                yield return Kind.Texture;
            }
            else if (type.IsAssignableFrom(typeof(Sprite)))
            {
                yield return Kind.Sprite;
            }
            if (type.IsAssignableFrom(typeof(Material)))
            {
                yield return Kind.Material;
            }
            if (type.IsAssignableFrom(typeof(AudioClip)))
            {
                yield return Kind.Clip;
            }
        }

        private static string Extension(Kind kind)
        {
            switch (kind)
            {
                case Kind.Prefab:
                    return ".prefab.json";
                case Kind.Material:
                    return ".mat";
                case Kind.Clip:
                    return ".wav";
                default:
                    return ".png";
            }
        }

        private static Object LoadKind(string path, Kind kind, Type type)
        {
            string key = kind + ":" + path.ToLowerInvariant();
            if (!s_Cache.TryGetValue(key, out Object asset) || asset == null)
            {
                string file = ResolvePath(path + Extension(kind), false);
                if (file == null)
                {
                    return null;
                }
                string assetName = Path.GetFileName(path);
                switch (kind)
                {
                    case Kind.Prefab:
                        asset = new PrefabBuilder(file).Build(assetName);
                        break;
                    case Kind.Texture:
                        PngSize(File.ReadAllBytes(file), out int w, out int h);
                        Texture2D tex = new Texture2D(w, h);
                        tex.name = assetName;
                        asset = tex;
                        break;
                    case Kind.Sprite:
                        Texture2D source = (Texture2D)LoadKind(path, Kind.Texture, typeof(Texture2D));
                        PngSize(File.ReadAllBytes(file), out int sw, out int sh);
                        Sprite sprite = Sprite.Create(source, new Rect(0, 0, sw, sh), new Vector2(0.5f, 0.5f));
                        sprite.name = assetName;
                        asset = sprite;
                        break;
                    case Kind.Material:
                        Material mat = new Material(Shader.Find("Sprites/Default"));
                        mat.name = assetName;
                        asset = mat;
                        break;
                    default:
                        asset = new AudioClip(assetName);
                        break;
                }
                if (asset == null)
                {
                    return null;
                }
                s_Cache[key] = asset;
            }
            if (kind == Kind.Prefab && typeof(Component).IsAssignableFrom(type))
            {
                return ((GameObject)asset).m_Components.FirstOrDefault(c => type.IsInstanceOfType(c));
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        // The file or folder under Assets/Resources for that relative path, matched case-insensitively when needed.
        private static string ResolvePath(string relative, bool folder)
        {
            string exact = relative.Length == 0 ? ResourcesRoot : ResourcesRoot + "/" + relative;
            if (folder ? Directory.Exists(exact) : File.Exists(exact))
            {
                return exact;
            }
            if (!Directory.Exists(ResourcesRoot))
            {
                return null;
            }
            string current = ResourcesRoot;
            string[] parts = relative.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                bool last = i == parts.Length - 1;
                IEnumerable<string> entries = last && !folder ? Directory.EnumerateFiles(current) : Directory.EnumerateDirectories(current);
                current = entries.FirstOrDefault(e => string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase));
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        // Width and height from a PNG's IHDR chunk; 1x1 for anything else (an empty placeholder).
        internal static void PngSize(byte[] bytes, out int width, out int height)
        {
            width = 1;
            height = 1;
            if (bytes != null && bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
            {
                width = Math.Max(1, (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19]);
                height = Math.Max(1, (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23]);
            }
        }

        #endregion

        #region Prefabs

        private sealed class PrefabBuilder
        {
            private readonly string m_File;
            private readonly List<KeyValuePair<object, JsonElement>> m_Values = new List<KeyValuePair<object, JsonElement>>();
            private GameObject m_Root;

            public PrefabBuilder(string file)
            {
                m_File = file;
            }

            public GameObject Build(string rootName)
            {
                JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(m_File), options))
                {
                    m_Root = BuildNode(doc.RootElement, rootName);
                    foreach (KeyValuePair<object, JsonElement> pair in m_Values)
                    {
                        ApplyMembers(pair.Key, pair.Value);
                    }
                }
                return m_Root;
            }

            private GameObject BuildNode(JsonElement node, string defaultName)
            {
                string name = node.TryGetProperty("name", out JsonElement n) ? n.GetString() : defaultName;
                bool hasComponents = node.TryGetProperty("components", out JsonElement components) && components.ValueKind == JsonValueKind.Object;
                bool rect = (node.TryGetProperty("rect", out JsonElement r) && r.ValueKind == JsonValueKind.True)
                    || (hasComponents && components.EnumerateObject().Any(p => p.Name == "RectTransform"));
                GameObject go = GameObject.CreateDetached(name, rect);
                if (node.TryGetProperty("active", out JsonElement active))
                {
                    go.m_ActiveSelf = active.ValueKind != JsonValueKind.False;
                }
                if (node.TryGetProperty("tag", out JsonElement tag))
                {
                    go.tag = tag.GetString();
                }
                if (node.TryGetProperty("layer", out JsonElement layer))
                {
                    go.layer = layer.ValueKind == JsonValueKind.String ? LayerMask.NameToLayer(layer.GetString()) : layer.GetInt32();
                }
                if (hasComponents)
                {
                    foreach (JsonProperty p in components.EnumerateObject())
                    {
                        string typeName = p.Name.Split('#')[0].Trim();
                        if (typeName == "Transform" || typeName == "RectTransform")
                        {
                            m_Values.Add(new KeyValuePair<object, JsonElement>(go.transform, p.Value));
                            continue;
                        }
                        Type type = FindComponentType(typeName);
                        if (type == null)
                        {
                            Warn("unknown component type " + typeName);
                            continue;
                        }
                        Component c = (Component)Activator.CreateInstance(type, true);
                        go.AttachDetached(c);
                        m_Values.Add(new KeyValuePair<object, JsonElement>(c, p.Value));
                    }
                }
                if (node.TryGetProperty("children", out JsonElement children))
                {
                    foreach (JsonElement child in children.EnumerateArray())
                    {
                        BuildNode(child, "GameObject").transform.AttachToParent(go.transform);
                    }
                }
                return go;
            }

            private void ApplyMembers(object target, JsonElement values)
            {
                if (values.ValueKind != JsonValueKind.Object)
                {
                    return;
                }
                foreach (JsonProperty p in values.EnumerateObject())
                {
                    try
                    {
                        SetMember(target, p.Name, p.Value);
                    }
                    catch (Exception e)
                    {
                        Warn("cannot set " + target.GetType().Name + "." + p.Name + ": " + e.Message);
                    }
                }
            }

            /// <summary>
            /// This sets any field or settable property that matches the name, public or private,
            /// searching from the object's own type up through its base types. Unity's serializer,
            /// by contrast, fills only public or [SerializeField] fields.
            /// </summary>
            private void SetMember(object target, string name, JsonElement value)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = target.GetType(); t != null; t = t.BaseType)
                {
                    FieldInfo f = t.GetField(name, flags);
                    if (f != null)
                    {
                        f.SetValue(target, Convert(value, f.FieldType, f.GetValue(target)));
                        return;
                    }
                    PropertyInfo p = t.GetProperty(name, flags);
                    if (p != null && p.SetMethod != null && p.GetIndexParameters().Length == 0)
                    {
                        object current = p.GetMethod != null ? p.GetValue(target) : null;
                        p.SetValue(target, Convert(value, p.PropertyType, current));
                        return;
                    }
                }
                Warn("no member " + name + " on " + target.GetType().Name);
            }

            private object Convert(JsonElement v, Type t, object current)
            {
                if (v.ValueKind == JsonValueKind.Null)
                {
                    return t.IsValueType ? Activator.CreateInstance(t) : null;
                }
                t = Nullable.GetUnderlyingType(t) ?? t;
                if (t == typeof(string))
                {
                    return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
                }
                if (t == typeof(bool))
                {
                    return v.ValueKind == JsonValueKind.Number ? v.GetDouble() != 0 : v.GetBoolean();
                }
                if (t.IsEnum)
                {
                    return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
                }
                if (t.IsPrimitive || t == typeof(decimal))
                {
                    double d = v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), CultureInfo.InvariantCulture) : v.GetDouble();
                    return System.Convert.ChangeType(d, t, CultureInfo.InvariantCulture);
                }
                if (t == typeof(GameObject))
                {
                    return FindObject(v.GetString());
                }
                if ((typeof(Component).IsAssignableFrom(t) || t.IsInterface) && v.ValueKind == JsonValueKind.String)
                {
                    GameObject go = FindObject(v.GetString());
                    return go == null ? null : go.m_Components.FirstOrDefault(c => t.IsInstanceOfType(c));
                }
                if (typeof(Object).IsAssignableFrom(t))
                {
                    string path = v.GetString().TrimStart('@');
                    Object asset = Load(path, t);
                    if (asset == null)
                    {
                        Warn("no " + t.Name + " at Resources path " + path);
                    }
                    return asset;
                }
                if (t.IsArray && v.ValueKind == JsonValueKind.Array)
                {
                    Type elem = t.GetElementType();
                    Array array = Array.CreateInstance(elem, v.GetArrayLength());
                    int i = 0;
                    foreach (JsonElement e in v.EnumerateArray())
                    {
                        array.SetValue(Convert(e, elem, null), i++);
                    }
                    return array;
                }
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && v.ValueKind == JsonValueKind.Array)
                {
                    Type elem = t.GetGenericArguments()[0];
                    IList list = (IList)Activator.CreateInstance(t);
                    foreach (JsonElement e in v.EnumerateArray())
                    {
                        list.Add(Convert(e, elem, null));
                    }
                    return list;
                }
                if (t.IsValueType && v.ValueKind == JsonValueKind.Array)
                {
                    int count = v.GetArrayLength();
                    ConstructorInfo ctor = t.GetConstructors().FirstOrDefault(c =>
                        c.GetParameters().Length == count && c.GetParameters().All(p => p.ParameterType == typeof(float)));
                    if (ctor == null)
                    {
                        throw new InvalidOperationException("no constructor of " + count + " floats on " + t.Name);
                    }
                    return ctor.Invoke(v.EnumerateArray().Select(e => (object)(float)e.GetDouble()).ToArray());
                }
                if (v.ValueKind == JsonValueKind.Object && t != typeof(object))
                {
                    object instance = current ?? Activator.CreateInstance(t, true);
                    ApplyMembers(instance, v);
                    return instance;
                }
                switch (v.ValueKind)
                {
                    case JsonValueKind.String:
                        return v.GetString();
                    case JsonValueKind.Number:
                        return v.GetDouble();
                    case JsonValueKind.True:
                    case JsonValueKind.False:
                        return v.GetBoolean();
                    default:
                        throw new InvalidOperationException("cannot read " + v.ValueKind + " as " + t.Name);
                }
            }

            // "" = the root, "a/b" = a descendant of the root, "@path" = a prefab loaded from Resources.
            private GameObject FindObject(string path)
            {
                if (path == null)
                {
                    return null;
                }
                if (path.StartsWith("@", StringComparison.Ordinal))
                {
                    return Load(path.Substring(1), typeof(GameObject)) as GameObject;
                }
                Transform t = path.Trim('/').Length == 0 ? m_Root.transform : m_Root.transform.Find(path);
                if (t == null)
                {
                    Warn("no object at " + path);
                    return null;
                }
                return t.gameObject;
            }

            private void Warn(string message)
            {
                Debug.LogWarning("Prefab " + m_File + ": " + message);
            }
        }

        #endregion

        #region Component types

        private static Dictionary<string, Type> s_Types;
        private static int s_TypesAssemblyCount;

        private static Type FindComponentType(string name)
        {
            if (s_Types == null || (!s_Types.ContainsKey(name) && s_TypesAssemblyCount != AppDomain.CurrentDomain.GetAssemblies().Length))
            {
                IndexComponentTypes();
            }
            return s_Types.TryGetValue(name, out Type t) ? t : null;
        }

        private static void IndexComponentTypes()
        {
            try
            {
                Assembly.Load("Assembly-CSharp");
            }
            catch (Exception)
            {
                // Not there (the engine stand-in alone): only the loaded assemblies count.
            }
            s_Types = new Dictionary<string, Type>();
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            s_TypesAssemblyCount = assemblies.Length;
            foreach (Assembly asm in assemblies.OrderBy(a => a.GetName().Name == "Assembly-CSharp" ? 0 : 1))
            {
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(x => x != null).ToArray();
                }
                foreach (Type t in types)
                {
                    if (t.IsAbstract || t.ContainsGenericParameters || !typeof(Component).IsAssignableFrom(t))
                    {
                        continue;
                    }
                    s_Types.TryAdd(t.FullName, t);
                    s_Types.TryAdd(t.Name, t);
                }
            }
        }

        #endregion
    }
}
