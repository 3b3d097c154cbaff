using UnityEngine;
using Unity.Entities;
using Unity.Physics;
using Unity.Collections;
using Unity.Transforms;
using Unity.Mathematics;

/// <summary>
/// Builds a downsampled terrain collider in the default world at runtime and turns off the
/// GameObject's own TerrainCollider.
/// </summary>
public class TerrainRuntimeCollision : MonoBehaviour
{
    public Terrain terrain;
    public int downSampleStep = 4;
    public float colliderVerticalOffset = 0f;

    private BlobAssetReference<Unity.Physics.Collider> cachedCollider;
    private Entity terrainEntity;

    void Start()
    {
        if (terrain == null)
        {
            terrain = GetComponent<Terrain>();
        }

        if (terrain == null)
        {
            return;
        }

        UnityEngine.TerrainCollider unityTerrainCollider = GetComponent<UnityEngine.TerrainCollider>();

        if (unityTerrainCollider != null)
        {
            unityTerrainCollider.enabled = false;
        }

        CreateCollider();
    }

    void CreateCollider()
    {
        World world = World.DefaultGameObjectInjectionWorld;

        if (world == null)
        {
            return;
        }

        EntityManager entityManager = world.EntityManager;
        terrainEntity = entityManager.CreateEntity();

        TerrainData terrainData = terrain.terrainData;

        int heightmapResolution = terrainData.heightmapResolution;
        // downSampleStep must be above zero. Resolution 513 with step 4 gives 129 samples per
        // side, the last on the edge, and it is clamped to at least 2 so there is at least one cell.
        int sampledResolution = (heightmapResolution - 1) / downSampleStep + 1;

        if (sampledResolution < 2)
        {
            sampledResolution = 2;
        }

        float[,] fullHeights = terrainData.GetHeights(
            0,
            0,
            heightmapResolution,
            heightmapResolution);

        NativeArray<float> sampledHeights = new NativeArray<float>(
            sampledResolution * sampledResolution,
            Allocator.TempJob,
            NativeArrayOptions.ClearMemory);

        for (int z = 0; z < sampledResolution; z++)
        {
            for (int x = 0; x < sampledResolution; x++)
            {
                // Takes every step-th source sample. With step 4 and 129 samples, the last one
                // reads source index 512.
                int sourceX = x * downSampleStep;
                int sourceZ = z * downSampleStep;

                sampledHeights[z * sampledResolution + x] =
                    fullHeights[sourceZ, sourceX];
            }
        }

        // Spacing is step source cells, so each sample sits where it was read: 1000 / 512 * 4 ≈ 7.81
        // per cell.
        float3 terrainScale = new float3(
            terrainData.size.x * downSampleStep / (heightmapResolution - 1),
            terrainData.size.y,
            terrainData.size.z * downSampleStep / (heightmapResolution - 1));

        // No filter is passed, so the collider uses the library's default collision filter.
        cachedCollider = Unity.Physics.TerrainCollider.Create(
            sampledHeights,
            new int2(sampledResolution, sampledResolution),
            terrainScale,
            Unity.Physics.TerrainCollider.CollisionMethod.Triangles);

        sampledHeights.Dispose();

        entityManager.AddComponentData(terrainEntity, new PhysicsCollider
        {
            Value = cachedCollider
        });

        // Scale is fixed at 1, because the per-cell size already carries the terrain dimensions.
        entityManager.AddComponentData(terrainEntity, new LocalTransform
        {
            Position = transform.position +
                       new Vector3(0, colliderVerticalOffset, 0),
            Rotation = transform.rotation,
            Scale = 1f
        });

        // The default PhysicsWorldIndex places the entity in physics world 0.
        entityManager.AddSharedComponent(
            terrainEntity,
            new PhysicsWorldIndex());
    }

    void OnDestroy()
    {
        // The entity goes first, so that no physics step reads the released blob.
        World world = World.DefaultGameObjectInjectionWorld;
        if (world != null && world.IsCreated && world.EntityManager.Exists(terrainEntity))
        {
            world.EntityManager.DestroyEntity(terrainEntity);
        }

        // This component created the blob, so it releases it here.
        if (cachedCollider.IsCreated)
        {
            cachedCollider.Dispose();
        }
    }
}
