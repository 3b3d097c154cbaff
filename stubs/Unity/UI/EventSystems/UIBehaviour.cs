// Engine stand-in: UnityEngine.EventSystems UIBehaviour, the base of the uGUI components.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        // Unity's lifecycle hooks for the UI classes; the base does nothing in them.
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        public virtual bool IsActive() => isActiveAndEnabled;
    }
}
