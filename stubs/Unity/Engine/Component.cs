// Engine stand-in: UnityEngine Component, Behaviour and MonoBehaviour (enabled flag, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.transform;
        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);

        internal override string GetName() => m_GameObject != null ? m_GameObject.name : base.GetName();
        internal override void SetName(string value) { if (m_GameObject != null) m_GameObject.name = value; else base.SetName(value); }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public Component GetComponent(string type) => m_GameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public Component[] GetComponents(Type type) => m_GameObject.GetComponents(type);
        public void GetComponents<T>(List<T> results) => m_GameObject.GetComponents(results);
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();

        /// <summary>Engine components (AudioSource, ...) react to their object becoming active or inactive here.</summary>
        internal virtual void OnEngineActivated() { }
        internal virtual void OnEngineDeactivated() { }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_OnEnableDelivered;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_GameObject == null || m_Destroyed || !m_GameObject.m_ActiveDelivered) return;
                if (value) EngineLoop.ComponentActivated(this); else EngineLoop.DeliverDisable(this);
            }
        }

        public bool isActiveAndEnabled => !m_Destroyed && m_Enabled && m_OnEnableDelivered && m_GameObject != null && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Started;

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_GameObject == null || !m_GameObject.activeInHierarchy || m_Destroyed)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine, null);
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_Done = true; }

        // ---- Invoke ----

        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time, 0f);
    }
}
