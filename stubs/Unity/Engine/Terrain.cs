// Engine stand-in: UnityEngine Terrain, TerrainData (heightmap, alphamaps) and TerrainLayer.
using System;
using System.Linq;

namespace UnityEngine
{
    public sealed class TerrainLayer : Object { }

    /// <summary>Heights are kept normalized (0..1 of size.y) in a [z, x] grid, as GetHeights returns them.</summary>
    public sealed class TerrainData : Object
    {
        /// <summary>
        /// No member of this stub writes heights, so every height and every GetInterpolatedHeight
        /// result is 0, whereas Unity's TerrainData takes heights through SetHeights.
        /// </summary>
        float[,] m_Heights = new float[33, 33];
        /// <summary>
        /// Weights change only through resizing here, whereas Unity's TerrainData also accepts
        /// painted weights through SetAlphamaps.
        /// </summary>
        float[,,] m_Alphamaps = new float[16, 16, 0];
        TerrainLayer[] m_Layers = new TerrainLayer[0];
        Vector3 m_Size = new Vector3(1000f, 600f, 1000f);

        public int heightmapResolution
        {
            get => m_Heights.GetLength(0);
            set
            {
                int r = Math.Clamp(value, 33, 4097);
                r = (1 << (int)Math.Round(Math.Log(r - 1, 2))) + 1;
                var size = m_Size;
                m_Heights = new float[r, r];
                m_Size = size;
            }
        }

        public Vector3 size { get => m_Size; set => m_Size = value; }

        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            if (xBase < 0 || yBase < 0 || xBase + width > heightmapResolution || yBase + height > heightmapResolution)
                throw new ArgumentException("Trying to access out-of-bounds terrain height information.");
            var result = new float[height, width];
            for (int z = 0; z < height; z++)
                for (int x = 0; x < width; x++) result[z, x] = m_Heights[yBase + z, xBase + x];
            return result;
        }

        /// <summary>Bilinear height at normalized coordinates (0..1 across the terrain), in world units.</summary>
        public float GetInterpolatedHeight(float x, float y)
        {
            int n = heightmapResolution - 1;
            float fx = Mathf.Clamp01(x) * n, fz = Mathf.Clamp01(y) * n;
            int x0 = Math.Min((int)fx, n - 1), z0 = Math.Min((int)fz, n - 1);
            float tx = fx - x0, tz = fz - z0;
            float h0 = m_Heights[z0, x0] + (m_Heights[z0, x0 + 1] - m_Heights[z0, x0]) * tx;
            float h1 = m_Heights[z0 + 1, x0] + (m_Heights[z0 + 1, x0 + 1] - m_Heights[z0 + 1, x0]) * tx;
            return (h0 + (h1 - h0) * tz) * m_Size.y;
        }

        // ---- splat maps: one weight per layer per alphamap texel ----

        public int alphamapResolution
        {
            get => m_Alphamaps.GetLength(0);
            set { int r = Math.Clamp(value, 16, 2048); ResizeAlphamaps(r, m_Layers.Length); }
        }

        public int alphamapWidth => alphamapResolution;
        public int alphamapHeight => alphamapResolution;
        public int alphamapLayers => m_Alphamaps.GetLength(2);

        public TerrainLayer[] terrainLayers
        {
            get => (TerrainLayer[])m_Layers.Clone();
            set { m_Layers = (TerrainLayer[])(value ?? new TerrainLayer[0]).Clone(); ResizeAlphamaps(alphamapResolution, m_Layers.Length); }
        }

        /// <summary>Keeps the weights that fit; a map that had no layers starts fully painted with the first.</summary>
        void ResizeAlphamaps(int res, int layers)
        {
            var old = m_Alphamaps;
            var map = new float[res, res, layers];
            int oldRes = old.GetLength(0), oldLayers = old.GetLength(2);
            for (int y = 0; y < res; y++)
                for (int x = 0; x < res; x++)
                    for (int l = 0; l < layers; l++)
                        map[y, x, l] = oldLayers == 0 ? (l == 0 ? 1f : 0f) : l < oldLayers ? old[y * oldRes / res, x * oldRes / res, l] : 0f;
            m_Alphamaps = map;
        }

        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            if (x < 0 || y < 0 || x + width > alphamapWidth || y + height > alphamapHeight)
                throw new ArgumentException("Trying to access out-of-bounds terrain alphamap information.");
            int layers = alphamapLayers;
            var result = new float[height, width, layers];
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                    for (int l = 0; l < layers; l++) result[j, i, l] = m_Alphamaps[y + j, x + i, l];
            return result;
        }
    }

    public sealed class Terrain : Behaviour
    {
        [SerializeField] TerrainData m_TerrainData;
        public TerrainData terrainData { get => m_TerrainData; set => m_TerrainData = value; }

        public static Terrain[] activeTerrains => FindAll<Terrain>(false).Where(t => t.isActiveAndEnabled).ToArray();

        /// <summary>True when the world position lies over this terrain's area (x and z inside its size).</summary>
        internal bool Covers(Vector3 worldPosition)
        {
            if (m_TerrainData == null) return false;
            Vector3 p = worldPosition - transform.position, s = m_TerrainData.size;
            return p.x >= 0f && p.z >= 0f && p.x <= s.x && p.z <= s.z;
        }

        /// <summary>The terrain's height under worldPosition, relative to the terrain's own position.</summary>
        public float SampleHeight(Vector3 worldPosition)
        {
            if (m_TerrainData == null) return 0f;
            Vector3 p = worldPosition - transform.position, s = m_TerrainData.size;
            return m_TerrainData.GetInterpolatedHeight(s.x > 0f ? p.x / s.x : 0f, s.z > 0f ? p.z / s.z : 0f);
        }
    }
}
