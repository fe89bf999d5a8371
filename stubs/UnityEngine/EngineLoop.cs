// Stand-in for the engine's player loop: the scene object list, lifecycle messages, frames, coroutines, Invoke and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<Component> s_FrameComponents = new List<Component>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, double>> s_PendingDestroys = new List<KeyValuePair<Object, double>>();
        private static double s_FixedTime;
        private static bool s_InFrame;
        private static string s_PendingScene;

        private const double Epsilon = 1e-6;

        // Raised once per frame, after Update, coroutines and Invokes (tweens, Loom).
        public static event Action Updating;

        #region Frame

        public static void Frame(float deltaTime = 1f / 60f)
        {
            s_InFrame = true;
            try
            {
                Time.s_FrameCount++;
                Time.s_Unscaled = deltaTime;
                // Real time advances by the delta that is passed in, not by the wall clock that
                // Unity reads.
                Time.s_Realtime += deltaTime;
                Time.s_Delta = deltaTime * Time.timeScale;
                Time.s_Time += Time.s_Delta;

                // Destroys asked between frames (host input, as Unity's event system does inside a frame) are done
                // before this frame's Start, so a component destroyed where it was made never starts.
                RunDestroys();
                s_Objects.RemoveAll(go => go.m_Destroyed);
                s_FrameComponents.RemoveAll(c => c.m_Destroyed);
                RunStarts();
                RunFixedUpdates();
                RunMouseEvents();
                RunMessage(m => m.Update);
                RunCoroutines();
                RunInvokes();
                RaiseUpdating();
                RunMessage(m => m.LateUpdate);
                RunGUI();
                RunEndOfFrame();
                RunDestroys();
                if (s_PendingScene != null)
                {
                    string scene = s_PendingScene;
                    s_PendingScene = null;
                    DoLoadScene(scene);
                }
                Input.EndFrame();
            }
            finally
            {
                s_InFrame = false;
            }
        }

        // Frames of 1/60 s until that much unscaled time has passed.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 60.0 - Epsilon);
            for (int i = 0; i < frames; i++)
            {
                Frame(1f / 60f);
            }
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (Component c in s_FrameComponents.ToArray())
                {
                    if (c.m_Started || !c.m_Awoken || c.m_Destroyed || !c.IsEnabledForMessages || !c.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    c.m_Started = true;
                    any = true;
                    MethodInfo start = GetMessages(c.GetType()).Start;
                    if (start != null)
                    {
                        object r = Call(c, start, null);
                        if (r is IEnumerator routine && c is MonoBehaviour mb)
                        {
                            StartCoroutine(mb, routine, "Start");
                        }
                    }
                }
                if (!any)
                {
                    break;
                }
            }
        }

        private static void RunFixedUpdates()
        {
            float step = Time.fixedDeltaTime;
            if (Time.timeScale <= 0f || step <= 0f)
            {
                return;
            }
            int steps = 0;
            // At most 10 fixed steps run per frame. Past that, the fixed clock jumps to the frame
            // time and the remaining steps are dropped: with a 0.02 s step and 0.5 s of scaled
            // time, 25 steps are due but only 10 run. Unity limits catch-up through
            // Time.maximumDeltaTime instead.
            while (s_FixedTime + step <= Time.s_Time + Epsilon && steps < 10)
            {
                s_FixedTime += step;
                steps++;
                Time.s_InFixed = true;
                try
                {
                    RunMessage(m => m.FixedUpdate);
                    RunContactStays();
                }
                finally
                {
                    Time.s_InFixed = false;
                }
            }
            if (s_FixedTime + step <= Time.s_Time)
            {
                s_FixedTime = Time.s_Time;
            }
        }

        private static void RunMessage(Func<Messages, MethodInfo> pick)
        {
            foreach (Component c in s_FrameComponents.ToArray())
            {
                if (!c.m_Started || c.m_Destroyed || !c.IsEnabledForMessages || !c.gameObject.activeInHierarchy)
                {
                    continue;
                }
                MethodInfo m = pick(GetMessages(c.GetType()));
                if (m != null)
                {
                    Call(c, m, null);
                }
            }
        }

        private static void RaiseUpdating()
        {
            Action handlers = Updating;
            if (handlers == null)
            {
                return;
            }
            foreach (Delegate d in handlers.GetInvocationList())
            {
                try
                {
                    ((Action)d)();
                }
                catch (Exception e)
                {
                    Report(e);
                }
            }
        }

        #endregion

        #region Scene objects

        internal static List<GameObject> SceneObjects()
        {
            return s_Objects;
        }

        internal static void Register(GameObject go)
        {
            if (go.m_InScene)
            {
                return;
            }
            go.m_InScene = true;
            s_Objects.Add(go);
            foreach (Component c in go.m_Components)
            {
                RegisterComponent(c);
            }
        }

        internal static void RegisterComponent(Component c)
        {
            if (GetMessages(c.GetType()).HasFrame)
            {
                s_FrameComponents.Add(c);
            }
        }

        internal static void ReplaceComponent(Component old, Component now)
        {
            int i = s_FrameComponents.IndexOf(old);
            if (i >= 0)
            {
                s_FrameComponents[i] = now;
            }
        }

        internal static void LoadScene(string sceneName)
        {
            if (s_InFrame)
            {
                s_PendingScene = sceneName;
            }
            else
            {
                DoLoadScene(sceneName);
            }
        }

        private static void DoLoadScene(string sceneName)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroyOnLoad)
                {
                    DestroyNow(go);
                }
            }
            SceneManagement.SceneManager.SceneLoader?.Invoke(sceneName);
        }

        #endregion

        #region Lifecycle

        // Awake (once) then OnEnable (when enabled) of a component whose GameObject is active in the hierarchy.
        internal static void Wake(Component c)
        {
            if (c.m_Destroyed)
            {
                return;
            }
            Messages m = GetMessages(c.GetType());
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                if (m.Awake != null)
                {
                    Call(c, m.Awake, null);
                }
            }
            if (c.m_Destroyed || c.m_EnableCalled || !c.IsEnabledForMessages || !c.gameObject.activeInHierarchy)
            {
                return;
            }
            c.m_EnableCalled = true;
            if (m.OnEnable != null)
            {
                Call(c, m.OnEnable, null);
            }
        }

        internal static void Disable(Component c)
        {
            if (!c.m_EnableCalled)
            {
                return;
            }
            c.m_EnableCalled = false;
            MethodInfo m = GetMessages(c.GetType()).OnDisable;
            if (m != null)
            {
                Call(c, m, null);
            }
        }

        // The object has just become active in the hierarchy: wake it and its active children.
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                Wake(c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        // The object has just become inactive in the hierarchy: OnDisable and coroutines stop, here and below.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                Disable(c);
                StopCoroutines(c, null);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        #endregion

        #region Destroy

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_PendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
        }

        private static void RunDestroys()
        {
            for (int pass = 0; pass < 10 && s_PendingDestroys.Count > 0; pass++)
            {
                List<Object> due = new List<Object>();
                s_PendingDestroys.RemoveAll(p =>
                {
                    if (p.Value <= Time.s_Time + Epsilon)
                    {
                        due.Add(p.Key);
                        return true;
                    }
                    return false;
                });
                if (due.Count == 0)
                {
                    break;
                }
                foreach (Object o in due)
                {
                    if (!o.m_Destroyed)
                    {
                        DestroyNow(o);
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed || obj.m_Dying)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                c.m_Dying = true;
                Disable(c);
                StopCoroutines(c, null);
                CancelInvokes(c);
                CallOnDestroy(c);
                c.gameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            MarkDying(go);
            if (go.activeInHierarchy)
            {
                Deactivate(go);
            }
            CallOnDestroyTree(go);
            go.transform.DetachFromParent();
            MarkDestroyed(go);
        }

        private static void MarkDying(GameObject go)
        {
            go.m_Dying = true;
            foreach (Transform child in go.transform.m_Children)
            {
                MarkDying(child.gameObject);
            }
        }

        private static void CallOnDestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                CallOnDestroy(c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                CallOnDestroyTree(child.gameObject);
            }
        }

        private static void CallOnDestroy(Component c)
        {
            MethodInfo m = GetMessages(c.GetType()).OnDestroy;
            if (c.m_Awoken && m != null)
            {
                Call(c, m, null);
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.m_Components)
            {
                StopCoroutines(c, null);
                CancelInvokes(c);
                c.m_Destroyed = true;
            }
            foreach (Transform child in go.transform.m_Children)
            {
                MarkDestroyed(child.gameObject);
            }
            go.m_Destroyed = true;
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour host, IEnumerator routine, string name)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started: the routine is null.");
                return null;
            }
            if (host.m_Destroyed || !host.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + host.gameObject.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(host, routine, name);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(Component host, string name)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (ReferenceEquals(co.m_Host, host) && (name == null || co.m_Name == name))
                {
                    co.m_Done = true;
                }
            }
        }

        // Runs the coroutine until it waits on something that is not ready yet, or ends.
        private static void Advance(Coroutine co)
        {
            co.m_Wait = Coroutine.WaitKind.None;
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack[co.m_Stack.Count - 1];
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    co.m_Done = true;
                    break;
                }
                if (co.m_Done)
                {
                    break;
                }
                if (!moved)
                {
                    co.m_Stack.RemoveAt(co.m_Stack.Count - 1);
                    if (co.m_Stack.Count == 0)
                    {
                        co.m_Done = true;
                    }
                    continue;
                }
                object current = top.Current;
                co.m_YieldFrame = Time.s_FrameCount;
                switch (current)
                {
                    case null:
                        co.m_Wait = Coroutine.WaitKind.NextFrame;
                        co.m_ResumeTime = 0;
                        return;
                    case WaitForSeconds ws:
                        co.m_Wait = Coroutine.WaitKind.NextFrame;
                        co.m_ResumeTime = Time.s_Time + ws.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        co.m_Wait = Coroutine.WaitKind.EndOfFrame;
                        return;
                    case Coroutine other:
                        if (other.m_Done)
                        {
                            continue;
                        }
                        co.m_Wait = Coroutine.WaitKind.Routine;
                        co.m_WaitOn = other;
                        return;
                    case CustomYieldInstruction custom:
                        if (!KeepWaiting(custom))
                        {
                            continue;
                        }
                        co.m_Wait = Coroutine.WaitKind.Custom;
                        co.m_WaitOn = custom;
                        return;
                    case IEnumerator nested:
                        co.m_Stack.Add(nested);
                        continue;
                    default:
                        co.m_Wait = Coroutine.WaitKind.NextFrame;
                        co.m_ResumeTime = 0;
                        return;
                }
            }
        }

        private static bool KeepWaiting(CustomYieldInstruction custom)
        {
            try
            {
                return custom.keepWaiting;
            }
            catch (Exception e)
            {
                Report(e);
                return false;
            }
        }

        private static void RunCoroutines()
        {
            s_Coroutines.RemoveAll(c => c.m_Done);
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done)
                {
                    continue;
                }
                if (co.m_Host.m_Destroyed || !co.m_Host.gameObject.activeInHierarchy)
                {
                    co.m_Done = true;
                    continue;
                }
                bool ready;
                switch (co.m_Wait)
                {
                    case Coroutine.WaitKind.NextFrame:
                        ready = co.m_YieldFrame < Time.s_FrameCount && co.m_ResumeTime <= Time.s_Time + Epsilon;
                        break;
                    case Coroutine.WaitKind.Routine:
                        ready = ((Coroutine)co.m_WaitOn).m_Done;
                        break;
                    case Coroutine.WaitKind.Custom:
                        ready = !KeepWaiting((CustomYieldInstruction)co.m_WaitOn);
                        break;
                    default:
                        ready = false;
                        break;
                }
                if (ready)
                {
                    Advance(co);
                }
            }
        }

        private static void RunEndOfFrame()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (!co.m_Done && co.m_Wait == Coroutine.WaitKind.EndOfFrame)
                {
                    if (co.m_Host.m_Destroyed || !co.m_Host.gameObject.activeInHierarchy)
                    {
                        co.m_Done = true;
                        continue;
                    }
                    Advance(co);
                }
            }
        }

        #endregion

        #region Invoke

        private sealed class InvokeEntry
        {
            public MonoBehaviour Host;
            public string Method;
            public double Due;
            public float Rate;
        }

        internal static void AddInvoke(MonoBehaviour host, string method, float delay, float repeatRate)
        {
            s_Invokes.Add(new InvokeEntry { Host = host, Method = method, Due = Time.s_Time + delay, Rate = repeatRate });
        }

        internal static void CancelInvokes(Component host, string method = null)
        {
            s_Invokes.RemoveAll(e => ReferenceEquals(e.Host, host) && (method == null || e.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour host, string method)
        {
            return s_Invokes.Exists(e => ReferenceEquals(e.Host, host) && e.Method == method);
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(e))
                {
                    continue;
                }
                if (e.Host.m_Destroyed)
                {
                    s_Invokes.Remove(e);
                    continue;
                }
                if (e.Due > Time.s_Time + Epsilon)
                {
                    continue;
                }
                if (e.Rate >= 0f)
                {
                    e.Due = e.Rate > 0f ? e.Due + e.Rate : Time.s_Time + Epsilon;
                }
                else
                {
                    s_Invokes.Remove(e);
                }
                MethodInfo m = FindMethod(e.Host.GetType(), e.Method, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.Host.GetType().Name + "." + e.Method + " couldn't be called.");
                    continue;
                }
                Call(e.Host, m, null);
            }
        }

        #endregion

        #region Reflection

        internal sealed class Messages
        {
            public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy;
            public bool HasFrame;
        }

        private static readonly Dictionary<Type, Messages> s_Messages = new Dictionary<Type, Messages>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static Messages GetMessages(Type t)
        {
            if (!s_Messages.TryGetValue(t, out Messages m))
            {
                m = new Messages
                {
                    Awake = FindMethod(t, "Awake", 0),
                    OnEnable = FindMethod(t, "OnEnable", 0),
                    Start = FindMethod(t, "Start", 0),
                    FixedUpdate = FindMethod(t, "FixedUpdate", 0),
                    Update = FindMethod(t, "Update", 0),
                    LateUpdate = FindMethod(t, "LateUpdate", 0),
                    OnDisable = FindMethod(t, "OnDisable", 0),
                    OnDestroy = FindMethod(t, "OnDestroy", 0)
                };
                m.HasFrame = m.Start != null || m.FixedUpdate != null || m.Update != null || m.LateUpdate != null;
                s_Messages[t] = m;
            }
            return m;
        }

        // The most derived instance method of that name and parameter count, public or private, inherited ones included.
        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (s_Methods.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameterCount)
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_Methods[key] = found;
            return found;
        }

        // Calls a script method as the engine does: an exception is logged and the loop goes on.
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Report(e);
                return null;
            }
        }

        internal static void Report(Exception e)
        {
            Console.Out.WriteLine("Exception: " + e);
        }

        #endregion
    }
}
