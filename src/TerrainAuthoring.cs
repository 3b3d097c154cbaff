/*
 * Bakes a Unity Terrain into a Unity Physics terrain collider on the GameObject's entity. The
 * baker reads the full heightmap and flattens it into a row-major array. It then builds the
 * collider with the authoring filter and collision method, registers the blob with the baker, and
 * adds the collider, the default physics world index and TerrainTag. If the Terrain component is
 * missing or the collider cannot be built, it logs an error and adds nothing.
 */
using UnityEngine;
using Unity.Entities;
using Unity.Physics;
using Unity.Collections;
using Unity.Transforms;
using Unity.Mathematics;

[DisallowMultipleComponent]
public class TerrainAuthoring : MonoBehaviour
{
    public int groupIndex = 0;
    public Unity.Physics.TerrainCollider.CollisionMethod collisionMethod = Unity.Physics.TerrainCollider.CollisionMethod.Triangles;
    /// <summary>
    /// ~0 sets every bit, so by default the terrain collides with all layers.
    /// </summary>
    public LayerMask collidesWith = ~0;

    private class Baker : Baker<TerrainAuthoring>
    {
        public override void Bake(TerrainAuthoring authoring)
        {
            Terrain terrain = authoring.GetComponent<Terrain>();

            if (terrain == null)
            {
                Debug.LogError(
                    "TerrainAuthoring requires a Terrain component on the same GameObject: " +
                    authoring.name);
                return;
            }

            // Registering both dependencies makes the entity rebake when the terrain or its height
            // data change.
            DependsOn(terrain);
            DependsOn(terrain.terrainData);

            TerrainData terrainData = terrain.terrainData;

            // BelongsTo is the single bit of the GameObject's layer; for example, layer 8 gives
            // 256.
            CollisionFilter collisionFilter = new CollisionFilter
            {
                BelongsTo = (uint)(1 << authoring.gameObject.layer),
                CollidesWith = (uint)authoring.collidesWith.value,
                GroupIndex = authoring.groupIndex
            };

            PhysicsCollider terrainCollider = CreateTerrainCollider(
                terrainData,
                collisionFilter,
                authoring.collisionMethod);

            if (!terrainCollider.Value.IsCreated)
            {
                Debug.LogError(
                    "Failed to create TerrainCollider for " + authoring.name);
                return;
            }

            // The baker owns the blob: it is released and deduplicated with the baked data.
            AddBlobAsset(ref terrainCollider.Value, out Unity.Entities.Hash128 colliderHash);

            Entity entity = GetEntity(TransformUsageFlags.Dynamic);

            AddComponent(entity, terrainCollider);
            AddSharedComponent(entity, new PhysicsWorldIndex());
            AddComponent<TerrainTag>(entity);
        }

        private PhysicsCollider CreateTerrainCollider(
            TerrainData terrainData,
            CollisionFilter filter,
            Unity.Physics.TerrainCollider.CollisionMethod method)
        {
            var physicsCollider = new PhysicsCollider();
            int heightmapResolution = terrainData.heightmapResolution;

            // Horizontal scale is world units per heightmap cell. A terrain 1000 units wide at
            // resolution 513 has 512 cells, about 1.95 units each. Y uses the full terrain height
            // because GetHeights returns values from 0 to 1.
            float3 scale = new float3(
                terrainData.size.x / (heightmapResolution - 1),
                terrainData.size.y,
                terrainData.size.z / (heightmapResolution - 1));

            float[,] heights = terrainData.GetHeights(
                0,
                0,
                heightmapResolution,
                heightmapResolution);

            NativeArray<float> flatHeights = new NativeArray<float>(
                heightmapResolution * heightmapResolution,
                Allocator.Temp,
                NativeArrayOptions.ClearMemory);

            for (int z = 0; z < heightmapResolution; z++)
            {
                for (int x = 0; x < heightmapResolution; x++)
                {
                    // The row index z sets the outer stride, so the sample at (x, z) lands at z *
                    // resolution + x.
                    flatHeights[z * heightmapResolution + x] = heights[z, x];
                }
            }

            int2 resolution = new int2(
                heightmapResolution,
                heightmapResolution);

            physicsCollider.Value = Unity.Physics.TerrainCollider.Create(
                flatHeights,
                resolution,
                scale,
                method,
                filter);

            // The heights are only needed while Create runs, since the returned blob holds its own
            // data.
            flatHeights.Dispose();

            return physicsCollider;
        }
    }
}
