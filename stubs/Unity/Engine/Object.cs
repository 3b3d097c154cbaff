// Engine stand-in: UnityEngine.Object (identity, Unity's null semantics, Instantiate, Destroy, Find*).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8,
        DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61
    }

    public enum FindObjectsSortMode { None = 0, InstanceID = 1 }

    public class Object
    {
        static int s_NextId;
        /// <summary>
        /// Ids here count up 1, 2, 3 in creation order; Unity gives objects created at runtime
        /// negative ids.
        /// </summary>
        [NonSerialized] int m_InstanceId = Interlocked.Increment(ref s_NextId);
        [NonSerialized] string m_Name = "";
        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] internal bool m_PendingDestroy;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => m_Name;
        internal virtual void SetName(string value) => m_Name = value ?? "";

        /// <summary>
        /// Only stored in this stub; in Unity these flags hide the object in the editor and keep it
        /// out of saves.
        /// </summary>
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => m_InstanceId;

        /// <summary>A copy of a plain asset (texture, clip, ...) with its own identity.</summary>
        internal virtual Object CloneAsset()
        {
            var o = (Object)MemberwiseClone();
            o.m_InstanceId = Interlocked.Increment(ref s_NextId);
            o.m_Destroyed = o.m_PendingDestroy = false;
            o.name = name + "(Clone)";
            return o;
        }

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static implicit operator bool(Object exists) => !IsNull(exists);

        public static bool operator ==(Object x, Object y)
        {
            if (ReferenceEquals(x, y)) return true;
            bool xn = IsNull(x), yn = IsNull(y);
            return xn && yn;
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && m_Destroyed;
        }

        public override int GetHashCode() => m_InstanceId;

        public override string ToString() => m_Destroyed ? "null" : $"{name} ({GetType().FullName})";

        // ---- Instantiate ----

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, (position, rotation));

        static Object Clone(Object original, Transform parent, bool worldStays, (Vector3 pos, Quaternion rot)? place)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return ObjectCloner.CloneGameObject(go, parent, worldStays, place);
            if (original is Component c)
                return ObjectCloner.CloneGameObject(c.gameObject, parent, worldStays, place, c);
            if (original is ScriptableObject so) return ObjectCloner.CloneScriptableObject(so);
            return original.CloneAsset();
        }

        // ---- Destroy ----

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (obj is Transform) { Debug.LogError("Destroying the Transform component of a GameObject is not allowed: destroy the GameObject instead."); return; }
            EngineLoop.QueueDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go)) return;
            if (!ReferenceEquals(go.transform.parent, null)) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.m_SceneHandle = SceneManagement.SceneManager.DontDestroyOnLoadHandle;
        }

        // ---- Find ----

        internal static List<T> FindAll<T>(bool includeInactive) where T : Object => FindAll(typeof(T), includeInactive).Cast<T>().ToList();

        internal static List<Object> FindAll(Type type, bool includeInactive)
        {
            var result = new List<Object>();
            if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object))
            {
                foreach (var go in EngineLoop.s_GameObjects.ToArray())
                {
                    if (go.m_Destroyed || go.IsAsset || (!includeInactive && !go.activeInHierarchy)) continue;
                    if (type.IsInstanceOfType(go)) result.Add(go);
                    foreach (var c in go.m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) result.Add(c);
                }
            }
            if (!typeof(GameObject).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type))
                foreach (var so in EngineLoop.s_ScriptableObjects.ToArray())
                    if (!so.m_Destroyed && type.IsInstanceOfType(so)) result.Add(so);
            return result;
        }

        static T[] Sorted<T>(List<T> list, FindObjectsSortMode mode) where T : Object =>
            mode == FindObjectsSortMode.InstanceID ? list.OrderBy(o => o.GetInstanceID()).ToArray() : list.ToArray();

        public static T FindFirstObjectByType<T>() where T : Object => FindAll<T>(false).FirstOrDefault();
        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object => Sorted(FindAll<T>(false), sortMode);
    }
}
