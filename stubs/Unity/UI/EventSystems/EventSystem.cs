// Engine stand-in: UnityEngine.EventSystems EventSystem (selection, and the selected object's per-frame update).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Keeps the selected GameObject and sends it select/deselect events. There is no raycasting:
    /// the host delivers clicks to the controls itself. Each Update it sends OnUpdateSelected to the
    /// selected object, the part an input module does in Unity (how a focused input field sees Enter/Escape).
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        public static EventSystem current
        {
            get => s_Systems.Count > 0 ? s_Systems[0] : null;
            set
            {
                int i = s_Systems.IndexOf(value);
                if (i > 0) { s_Systems.RemoveAt(i); s_Systems.Insert(0, value); }
            }
        }

        GameObject m_CurrentSelected;
        public GameObject firstSelectedGameObject;

        public GameObject currentSelectedGameObject => m_CurrentSelected;
        public bool alreadySelecting { get; private set; }

        protected override void OnEnable() { base.OnEnable(); s_Systems.Add(this); }
        protected override void OnDisable() { s_Systems.Remove(this); base.OnDisable(); }

        protected override void Start()
        {
            base.Start();
            if (firstSelectedGameObject != null && m_CurrentSelected == null) SetSelectedGameObject(firstSelectedGameObject);
        }

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (alreadySelecting)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            alreadySelecting = true;
            try
            {
                if (selected == m_CurrentSelected) return;
                var previous = m_CurrentSelected;
                if (previous != null) Send<IDeselectHandler>(previous, h => h.OnDeselect(pointer));
                m_CurrentSelected = selected;
                if (selected != null) Send<ISelectHandler>(selected, h => h.OnSelect(pointer));
            }
            finally { alreadySelecting = false; }
        }

        protected virtual void Update()
        {
            if (current != this) return;
            // A destroyed or deactivated selection no longer gets events.
            if (m_CurrentSelected == null) { m_CurrentSelected = null; return; }
            Send<IUpdateSelectedHandler>(m_CurrentSelected, h => h.OnUpdateSelected(new BaseEventData(this)));
        }

        /// <summary>Calls the handler on every active and enabled component of the object that has it (ExecuteEvents.Execute).</summary>
        internal static bool Send<T>(GameObject target, System.Action<T> call) where T : class, IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            bool any = false;
            foreach (var c in target.GetComponents<Component>())
            {
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) { call(h); any = true; }
            }
            return any;
        }

        public override string ToString() => "EventSystem selected: " + (m_CurrentSelected != null ? m_CurrentSelected.name : "none");
    }
}
