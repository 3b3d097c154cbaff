// Engine stand-in: UnityEngine Canvas and CanvasGroup (state only; there is no renderer).
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;

        public RenderMode renderMode { get => m_RenderMode; set => m_RenderMode = value; }

        /// <summary>Raises willRenderCanvases, where pending layout updates hook in; nothing is drawn.</summary>
        public static void ForceUpdateCanvases() => willRenderCanvases?.Invoke();

        public delegate void WillRenderCanvases();
        public static event WillRenderCanvases willRenderCanvases;
    }

    [DisallowMultipleComponent]
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        [SerializeField] bool m_Interactable = true;
        [SerializeField] bool m_IgnoreParentGroups;

        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool ignoreParentGroups { get => m_IgnoreParentGroups; set => m_IgnoreParentGroups = value; }
    }
}
