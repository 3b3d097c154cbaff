// Engine stand-in: UnityEngine.GameObject (components, active state, tag/layer, Find by name, path and tag).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_ActiveDelivered;          // activeInHierarchy as last delivered to the components
        internal int m_SceneHandle;               // meaningful on roots: 0 = prefab asset (no scene)
        string m_Tag = "Untagged";
        int m_Layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, SceneManagement.SceneManager.ActiveHandle) { }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, int sceneHandle)
        {
            this.name = name;
            m_SceneHandle = sceneHandle;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            EngineLoop.s_GameObjects.Add(this);
            m_ActiveDelivered = activeInHierarchy;
        }

        public Transform transform => m_Transform;
        public bool activeSelf => m_ActiveSelf;
        public bool isStatic { get; set; }

        internal bool IsAsset => transform.root.gameObject.m_SceneHandle == 0;

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf) return false;
                var p = m_Transform.m_Parent;
                return ReferenceEquals(p, null) ? m_SceneHandle != 0 : p.gameObject.activeInHierarchy;
            }
        }

        public SceneManagement.Scene scene => new SceneManagement.Scene(transform.root.gameObject.m_SceneHandle);

        /// <summary>
        /// Any string is accepted here, and null or empty becomes Untagged; Unity throws when the
        /// tag is not defined in the tag manager.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        /// <summary>
        /// A tag that is not defined just compares unequal here; Unity logs an error for it.
        /// </summary>
        public bool CompareTag(string tag) => m_Tag == tag;

        public int layer
        {
            get => m_Layer;
            set { if (value < 0 || value > 31) Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]"); else m_Layer = value; }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            EngineLoop.UpdateActivation(this);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (m_Destroyed) throw new InvalidOperationException("The GameObject has been destroyed.");
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError($"AddComponent asking for invalid type '{componentType}'.");
                return null;
            }
            if (componentType == typeof(RectTransform))
                return m_Transform is RectTransform ? null : ConvertToRectTransform();
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                Debug.LogError($"Can't add component '{componentType.Name}' to {name} because such a component is already added to the game object!");
                return null;
            }
            if (componentType.GetCustomAttribute<DisallowMultipleComponent>(true) != null && GetComponent(componentType) != null)
            {
                Debug.LogError($"Can't add '{componentType.Name}' to {name} because a '{componentType.Name}' is already added to the game object!");
                return null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);

            var c = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(c);
            if (activeInHierarchy && m_ActiveDelivered) EngineLoop.ComponentActivated(c);
            return c;
        }

        internal void AttachComponent(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour mb) EngineLoop.s_Behaviours.Add(mb);
        }

        internal RectTransform ConvertToRectTransform()
        {
            var old = m_Transform;
            var rt = new RectTransform { m_GameObject = this };
            Vector3 lp = old.localPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            if (!ReferenceEquals(old.m_Parent, null)) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            rt.m_Children.AddRange(old.m_Children);
            foreach (var ch in rt.m_Children) ch.m_Parent = rt;
            old.m_Children.Clear();
            rt.localPosition = lp;
            m_Components[m_Components.IndexOf(old)] = rt;
            m_Transform = rt;
            old.m_Destroyed = true;
            return rt;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => m_Components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_Destroyed);
        public Component GetComponent(string type) => m_Components.FirstOrDefault(c => c.GetType().Name == type && !c.m_Destroyed);

        public T[] GetComponents<T>() => m_Components.Where(c => c is T && !c.m_Destroyed).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => m_Components.Where(c => type.IsInstanceOfType(c) && !c.m_Destroyed).ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            void Walk(GameObject go)
            {
                if (!includeInactive && !go.activeInHierarchy) return;
                result.AddRange(go.GetComponents<T>());
                foreach (var ch in go.m_Transform.m_Children.ToArray()) Walk(ch.gameObject);
            }
            Walk(this);
            return result.ToArray();
        }

        // ---- static finds ----

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            var live = EngineLoop.s_GameObjects.Where(g => !g.m_Destroyed && !g.IsAsset && g.activeInHierarchy).ToArray();
            if (!name.Contains('/')) return live.FirstOrDefault(g => g.name == name);
            bool absolute = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            foreach (var g in live)
            {
                if (g.name != parts[0] || (absolute && !ReferenceEquals(g.transform.m_Parent, null))) continue;
                var t = g.transform.Find(string.Join("/", parts.Skip(1)));
                if (!ReferenceEquals(t, null) && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            EngineLoop.s_GameObjects.FirstOrDefault(g => !g.m_Destroyed && !g.IsAsset && g.activeInHierarchy && g.m_Tag == tag);

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            EngineLoop.s_GameObjects.Where(g => !g.m_Destroyed && !g.IsAsset && g.activeInHierarchy && g.m_Tag == tag).ToArray();
    }
}
