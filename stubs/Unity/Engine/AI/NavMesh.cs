// Engine stand-in: UnityEngine.AI NavMesh (loaded data kept in a list; positions sample the ground under them).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.AI
{
    public sealed class NavMeshData : Object
    {
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Bounds sourceBounds { get; set; }
        public NavMeshData() { }
    }

    public struct NavMeshDataInstance
    {
        internal int m_Id;
        public bool valid => m_Id != 0 && NavMesh.s_Loaded.ContainsKey(m_Id);
        public void Remove() => NavMesh.RemoveNavMeshData(this);
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }

    public struct NavMeshTriangulation
    {
        public Vector3[] vertices;
        public int[] indices;
        public int[] areas;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        internal static readonly Dictionary<int, (NavMeshData data, Vector3 pos, Quaternion rot)> s_Loaded = new Dictionary<int, (NavMeshData, Vector3, Quaternion)>();
        static int s_NextId;

        public static NavMeshDataInstance AddNavMeshData(NavMeshData navMeshData) =>
            navMeshData == null ? default : AddNavMeshData(navMeshData, navMeshData.position, navMeshData.rotation);

        public static NavMeshDataInstance AddNavMeshData(NavMeshData navMeshData, Vector3 position, Quaternion rotation)
        {
            if (navMeshData == null) return default;
            int id = ++s_NextId;
            s_Loaded[id] = (navMeshData, position, rotation);
            return new NavMeshDataInstance { m_Id = id };
        }

        public static void RemoveNavMeshData(NavMeshDataInstance handle) => s_Loaded.Remove(handle.m_Id);

        /// <summary>
        /// The walkable point under sourcePosition: on a Terrain that covers it, the terrain surface there;
        /// elsewhere the position itself. It fails when that point is farther than maxDistance.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            // areaMask and the loaded NavMesh data are ignored, and only the vertical gap counts,
            // whereas Unity searches the loaded NavMesh in every direction within maxDistance and
            // filters by areaMask; with nothing loaded, Unity fails where this succeeds.
            Vector3 ground = sourcePosition;
            var terrain = Terrain.activeTerrains.FirstOrDefault(t => t.Covers(sourcePosition));
            if (terrain != null) ground.y = terrain.transform.position.y + terrain.SampleHeight(sourcePosition);
            float distance = Mathf.Abs(ground.y - sourcePosition.y);
            if (distance > maxDistance) { hit = new NavMeshHit { position = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity), distance = float.PositiveInfinity }; return false; }
            // mask is always 1 here; Unity reports the mask of the area that was hit.
            hit = new NavMeshHit { position = ground, normal = Vector3.up, distance = distance, mask = 1, hit = true };
            return true;
        }

        /// <summary>One quad per loaded NavMeshData over its source bounds, placed where it was added.</summary>
        public static NavMeshTriangulation CalculateTriangulation()
        {
            var vertices = new List<Vector3>();
            var indices = new List<int>();
            foreach (var (data, pos, rot) in s_Loaded.Values)
            {
                Bounds b = data.sourceBounds;
                int first = vertices.Count;
                foreach (var (dx, dz) in new[] { (-1f, -1f), (1f, -1f), (1f, 1f), (-1f, 1f) })
                    vertices.Add(pos + rot * new Vector3(b.center.x + dx * b.extents.x, b.center.y, b.center.z + dz * b.extents.z));
                indices.AddRange(new[] { first, first + 2, first + 1, first, first + 3, first + 2 });
            }
            return new NavMeshTriangulation { vertices = vertices.ToArray(), indices = indices.ToArray(), areas = new int[indices.Count / 3] };
        }
    }
}
