// Engine stand-in: UnityEngine.UI ScrollRect (scroll position state; no layout, so no content measuring).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        // (0,0) is bottom-left, (1,1) top-right.
        Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

        public float verticalNormalizedPosition
        {
            get => m_NormalizedPosition.y;
            set => m_NormalizedPosition = new Vector2(m_NormalizedPosition.x, value);
        }
    }
}
