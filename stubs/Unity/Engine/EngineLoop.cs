// Engine stand-in: the player loop the host drives (frames, MonoBehaviour messages, coroutines, Invoke, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's handle on the engine. Each RunFrame advances Time and then runs, in order: pending
    /// Start calls, Update, <see cref="WorldsUpdate"/>, due coroutines and Invokes, LateUpdate,
    /// WaitForEndOfFrame coroutines, and the Destroys that are due.
    /// </summary>
    public static class EngineLoop
    {
        /// <summary>Set by the host; called once per frame after Update (the ECS worlds update here).</summary>
        public static Action WorldsUpdate;

        /// <summary>Set by Application.Quit(); the host polls it and then calls Shutdown.</summary>
        public static volatile bool QuitRequested;

        internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<ScriptableObject> s_ScriptableObjects = new List<ScriptableObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, float time)> s_Destroys = new List<(Object, float)>();
        static bool s_ShutDown;

        sealed class InvokeEntry
        {
            public MonoBehaviour owner; public string name; public MethodInfo method;
            public float due, repeat; public bool cancelled;
        }

        // ---- host API ----

        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            RunStarts();
            foreach (var mb in s_Behaviours.ToArray()) if (Runnable(mb)) Call(mb, Msg.Update);
            try { WorldsUpdate?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
            RunCoroutines(false);
            RunInvokes();
            foreach (var mb in s_Behaviours.ToArray()) if (Runnable(mb)) Call(mb, Msg.LateUpdate);
            RunCoroutines(true);
            ProcessDestroys();
        }

        /// <summary>
        /// Calls the static [RuntimeInitializeOnLoadMethod] methods of the assembly: with afterSceneLoad
        /// false those of every load type but AfterSceneLoad, in the order Unity runs the types
        /// (SubsystemRegistration, AfterAssembliesLoaded, BeforeSplashScreen, BeforeSceneLoad); with true
        /// the AfterSceneLoad ones (the attribute's default).
        /// </summary>
        public static void RunInitializeOnLoadMethods(Assembly assembly, bool afterSceneLoad)
        {
            Type[] types;
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            var order = new[] { RuntimeInitializeLoadType.SubsystemRegistration, RuntimeInitializeLoadType.AfterAssembliesLoaded,
                RuntimeInitializeLoadType.BeforeSplashScreen, RuntimeInitializeLoadType.BeforeSceneLoad, RuntimeInitializeLoadType.AfterSceneLoad };
            var methods = types
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Select(m => (m, a: m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()))
                .Where(x => x.a != null && x.m.GetParameters().Length == 0 && !x.m.ContainsGenericParameters)
                .Where(x => (x.a.loadType == RuntimeInitializeLoadType.AfterSceneLoad) == afterSceneLoad)
                .OrderBy(x => Array.IndexOf(order, x.a.loadType))
                .ToList();
            foreach (var (m, _) in methods)
            {
                try { m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        /// <summary>
        /// Makes obj what Resources.Load(path) returns (path without extension, below a Resources folder).
        /// A ScriptableObject registered so is an asset: like a prefab, it outlives Shutdown.
        /// </summary>
        public static void RegisterResource(string path, Object obj)
        {
            if (obj is ScriptableObject so) s_ScriptableObjects.Remove(so);
            Resources.Register(path, obj);
        }

        /// <summary>
        /// A GameObject that is a prefab asset: in no scene, never active, never sent messages and not
        /// found by Find; objects parented under it belong to it. Instantiate makes live scene copies.
        /// </summary>
        public static GameObject CreatePrefab(string name) => new GameObject(name, 0);

        /// <summary>Raises Application.quitting, sends OnApplicationQuit, then disables and destroys every live object and clears the loop.</summary>
        public static void Shutdown()
        {
            if (s_ShutDown) return;
            s_ShutDown = true;
            Application.RaiseQuitting();
            foreach (var mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_Awoken && mb.gameObject.activeInHierarchy) Call(mb, Msg.OnApplicationQuit);
            foreach (var go in s_GameObjects.ToArray())
                if (!go.m_Destroyed && !go.IsAsset && ReferenceEquals(go.transform.m_Parent, null)) DestroyNow(go);
            foreach (var so in s_ScriptableObjects.ToArray()) DestroyNow(so);
            // The next run in this process (a test's next host) starts from a fresh player loop.
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            QuitRequested = false;
            s_ShutDown = false;
        }

        // ---- messages ----

        internal enum Msg { Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit }
        static readonly string[] s_MsgNames = Enum.GetNames(typeof(Msg));
        static readonly Dictionary<Type, MethodInfo[]> s_MsgCache = new Dictionary<Type, MethodInfo[]>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject)
                 && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        internal static object Call(Object target, Msg msg)
        {
            var type = target.GetType();
            if (!s_MsgCache.TryGetValue(type, out var methods))
                s_MsgCache[type] = methods = s_MsgNames.Select(n => FindMethod(type, n)).ToArray();
            var m = methods[(int)msg];
            if (m == null) return null;
            try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null); }
            catch (Exception e) { Debug.LogException(e, target); return null; }
        }

        static bool Pending(MonoBehaviour mb) => mb.m_PendingDestroy || mb.gameObject.m_PendingDestroy;
        static bool Runnable(MonoBehaviour mb) => !mb.m_Destroyed && mb.m_Started && !Pending(mb) && mb.isActiveAndEnabled;

        static void RunStarts()
        {
            foreach (var mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started || mb.m_Destroyed || !mb.m_Awoken || Pending(mb) || !mb.isActiveAndEnabled) continue;
                mb.m_Started = true;
                if (Call(mb, Msg.Start) is IEnumerator routine && mb.isActiveAndEnabled) mb.StartCoroutine(routine);
            }
        }

        /// <summary>Delivers the active/inactive state of go and its children to their components.</summary>
        internal static void UpdateActivation(GameObject go)
        {
            bool now = go.activeInHierarchy;
            if (now != go.m_ActiveDelivered)
            {
                go.m_ActiveDelivered = now;
                foreach (var c in go.m_Components.ToArray())
                {
                    if (go.activeInHierarchy != now) break;
                    if (now) ComponentActivated(c);
                    else if (c is Behaviour b) DeliverDisable(b);
                    else c.OnEngineDeactivated();
                }
                if (!now) StopCoroutines(null, c => ReferenceEquals(c.m_Owner.gameObject, go));
            }
            foreach (var ch in go.transform.m_Children.ToArray()) UpdateActivation(ch.gameObject);
        }

        /// <summary>Awake once, then OnEnable if enabled, for a component whose object is active.</summary>
        internal static void ComponentActivated(Component c)
        {
            if (c.m_Destroyed) return;
            if (!(c is Behaviour b)) { c.OnEngineActivated(); return; }
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                if (b is MonoBehaviour) Call(b, Msg.Awake);
            }
            if (b.m_Enabled && !b.m_OnEnableDelivered && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
            {
                b.m_OnEnableDelivered = true;
                if (b is MonoBehaviour) Call(b, Msg.OnEnable);
                b.OnEngineActivated();
            }
        }

        internal static void DeliverDisable(Behaviour b)
        {
            if (!b.m_OnEnableDelivered) return;
            b.m_OnEnableDelivered = false;
            if (b is MonoBehaviour) Call(b, Msg.OnDisable);
            b.OnEngineDeactivated();
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float t)
        {
            if (t <= 0f) obj.m_PendingDestroy = true;
            s_Destroys.Add((obj, Time.time + Math.Max(0f, t)));
        }

        static void ProcessDestroys()
        {
            for (int pass = 0; pass < 16; pass++)
            {
                var due = s_Destroys.Where(d => d.time <= Time.time).ToList();
                if (due.Count == 0) break;
                s_Destroys.RemoveAll(d => d.time <= Time.time);
                foreach (var d in due) DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            switch (obj)
            {
                case GameObject go: DestroyGameObject(go); break;
                case Component c: DestroyComponent(c); break;
                case ScriptableObject so:
                    if (so.m_Awoken) { Call(so, Msg.OnDisable); Call(so, Msg.OnDestroy); }
                    so.m_Destroyed = true;
                    s_ScriptableObjects.Remove(so);
                    break;
                default: obj.m_Destroyed = true; break;
            }
        }

        static void DestroyGameObject(GameObject root)
        {
            var all = new List<GameObject>();
            void Collect(GameObject g) { all.Add(g); foreach (var ch in g.transform.m_Children) Collect(ch.gameObject); }
            Collect(root);
            foreach (var g in all)
            {
                foreach (var c in g.m_Components.ToArray())
                    if (c is Behaviour b) DeliverDisable(b); else if (g.m_ActiveDelivered) c.OnEngineDeactivated();
                g.m_ActiveDelivered = false;
            }
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) Call(mb, Msg.OnDestroy);
            var parent = root.transform.m_Parent;
            if (!ReferenceEquals(parent, null)) parent.m_Children.Remove(root.transform);
            foreach (var g in all)
            {
                g.m_Destroyed = true;
                foreach (var c in g.m_Components) c.m_Destroyed = true;
            }
            Forget();
        }

        static void DestroyComponent(Component c)
        {
            if (c is Transform) return;
            if (c is Behaviour b) DeliverDisable(b);
            else if (c.gameObject.m_ActiveDelivered) c.OnEngineDeactivated();
            if (c is MonoBehaviour mb && mb.m_Awoken) Call(mb, Msg.OnDestroy);
            c.gameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
            Forget();
        }

        static void Forget()
        {
            s_GameObjects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            foreach (var co in s_Coroutines) if (co.m_Owner.m_Destroyed) co.m_Done = true;
            s_Invokes.RemoveAll(i => i.owner.m_Destroyed);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var c in s_Coroutines)
                if ((owner == null || ReferenceEquals(c.m_Owner, owner)) && match(c)) c.m_Done = true;
        }

        /// <summary>Runs the coroutine until its next yield; nested IEnumerators run inline, as in Unity.</summary>
        static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                if (c.m_Stack.Count == 0) { c.m_Done = true; return; }
                var top = c.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, c.m_Owner); c.m_Done = true; return; }
                if (c.m_Done) return;
                if (!more) { c.m_Stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
                c.m_Wait = y;
                c.m_YieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.m_ResumeAt = Time.time + w.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame) => c.m_Wait switch
        {
            WaitForEndOfFrame _ => endOfFrame,
            WaitForSeconds _ => !endOfFrame && Time.frameCount > c.m_YieldFrame && Time.time >= c.m_ResumeAt,
            Coroutine other => !endOfFrame && other.m_Done,
            _ => !endOfFrame && Time.frameCount > c.m_YieldFrame,
        };

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                if (c.m_Owner.m_Destroyed) { c.m_Done = true; continue; }
                if (Ready(c, endOfFrame)) Advance(c);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeat)
        {
            var m = FindMethod(owner.GetType(), methodName);
            if (m == null) { Debug.LogError($"Trying to Invoke method: {owner.GetType().Name}.{methodName} couldn't be called."); return; }
            s_Invokes.Add(new InvokeEntry { owner = owner, name = methodName, method = m, due = Time.time + Math.Max(0f, time), repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string name)
        {
            foreach (var e in s_Invokes) if (ReferenceEquals(e.owner, owner) && (name == null || e.name == name)) e.cancelled = true;
            s_Invokes.RemoveAll(e => e.cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name) =>
            s_Invokes.Any(e => !e.cancelled && ReferenceEquals(e.owner, owner) && (name == null || e.name == name));

        static void RunInvokes()
        {
            foreach (var e in s_Invokes.ToArray())
            {
                if (e.cancelled || Time.time < e.due) continue;
                if (e.owner.m_Destroyed) { e.cancelled = true; continue; }
                if (e.repeat > 0f) e.due += e.repeat; else e.cancelled = true;
                try { e.method.Invoke(e.owner, BindingFlags.DoNotWrapExceptions, null, null, null); }
                catch (Exception ex) { Debug.LogException(ex, e.owner); }
            }
            s_Invokes.RemoveAll(e => e.cancelled);
        }
    }
}
