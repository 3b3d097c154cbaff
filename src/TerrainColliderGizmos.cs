/*
 * Draws a gizmo grid over a terrain's heightmap. It samples every step-th height in both
 * directions, converts each sample to world space, and draws a sphere there with lines to the next
 * sample along x and along z. Nothing is drawn when no terrain is assigned.
 */
using UnityEngine;

public class TerrainColliderGizmos : MonoBehaviour
{
    public Terrain terrain;
    public Color gizmoColor = Color.green;

    void OnDrawGizmos()
    {
        if (terrain == null) return;

        TerrainData terrainData = terrain.terrainData;
        int resolution = terrainData.heightmapResolution;
        
        // Get terrain heights
        float[,] heights = terrainData.GetHeights(0, 0, resolution, resolution);
        
        // Only draw every Nth point to avoid overwhelming the scene
        int step = Mathf.Max(1, resolution / 50); // Adjust the divisor to show more/less detail
        
        Gizmos.color = gizmoColor;
        
        // With a 513 heightmap, step is 513 / 50 = 10, so samples fall at 0, 10, ..., 510 and the
        // last two rows and columns are not drawn.
        for (int z = 0; z < resolution; z += step)
        {
            for (int x = 0; x < resolution; x += step)
            {
                // Convert heightmap coordinates to world position
                float worldX = terrain.transform.position.x + ((float)x / (resolution - 1)) * terrainData.size.x;
                // Dividing by resolution - 1 maps index 0 to the terrain's near edge and the last
                // index to its far edge; x = 510 of 513 on a 1000-unit terrain lands about 996
                // units in.
                float worldZ = terrain.transform.position.z + ((float)z / (resolution - 1)) * terrainData.size.z;
                // GetHeights indexes rows by z and columns by x, with heights normalised to 0..1,
                // so multiplying by size.y gives the world height.
                float worldY = terrain.transform.position.y + heights[z, x] * terrainData.size.y;
                
                Vector3 pos = new Vector3(worldX, worldY, worldZ);
                
                // Draw a small sphere at each point
                Gizmos.DrawSphere(pos, 0.2f);
                
                // Draw lines connecting the grid
                if (x + step < resolution)
                {
                    float nextWorldX = terrain.transform.position.x + ((float)(x + step) / (resolution - 1)) * terrainData.size.x;
                    float nextWorldY = terrain.transform.position.y + heights[z, x + step] * terrainData.size.y;
                    Vector3 nextPos = new Vector3(nextWorldX, nextWorldY, worldZ);
                    Gizmos.DrawLine(pos, nextPos);
                }
                
                // Like the x check above, this keeps the neighbour index inside the heightmap.
                if (z + step < resolution)
                {
                    float nextWorldZ = terrain.transform.position.z + ((float)(z + step) / (resolution - 1)) * terrainData.size.z;
                    float nextWorldY = terrain.transform.position.y + heights[z + step, x] * terrainData.size.y;
                    Vector3 nextPos = new Vector3(worldX, nextWorldY, nextWorldZ);
                    Gizmos.DrawLine(pos, nextPos);
                }
            }
        }
    }
}
