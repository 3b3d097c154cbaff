// Engine stand-in: UnityEngine.Events UnityAction and UnityEvent (runtime listeners only, as the game calls them).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Holds the runtime listeners; Invoke calls a snapshot, so listeners may change the list while it runs.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        readonly List<Delegate> calls = new List<Delegate>();

        protected void AddCall(Delegate d) { if (d != null) calls.Add(d); }

        // Removes every registration of that target and method.
        protected void RemoveCall(Delegate d)
        {
            if (d != null) calls.RemoveAll(c => c.Target == d.Target && c.Method == d.Method);
        }

        protected Delegate[] Snapshot() => calls.ToArray();

        public void RemoveAllListeners() => calls.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        public void Invoke() { foreach (UnityAction a in Snapshot()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Snapshot()) a(arg0); }
    }
}
