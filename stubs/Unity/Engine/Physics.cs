// Engine stand-in: UnityEngine colliders, Rigidbody and Physics queries (GameObject colliders are not simulated: queries find nothing).
namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class TerrainCollider : Collider { }

    public class Rigidbody : Component
    {
        [SerializeField] bool m_UseGravity = true;
        [SerializeField] bool m_IsKinematic;
        public bool useGravity { get => m_UseGravity; set => m_UseGravity = value; }
        public bool isKinematic { get => m_IsKinematic; set => m_IsKinematic = value; }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider => m_Collider;
    }

    /// <summary>The game's physics runs in Unity Physics (ECS); these GameObject queries have no colliders to hit.</summary>
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        /// <summary>
        /// Every ray misses in this stub: it returns false with a default hit, and SphereCast does
        /// the same. Unity tests the scene's colliders and fills hitInfo on a hit.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        { hitInfo = default; return false; }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        { hitInfo = default; return false; }
    }

    /// <summary>No renderer: gizmos draw nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
