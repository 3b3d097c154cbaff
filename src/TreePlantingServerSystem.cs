/*
 * Handles plant requests on the server. It finds the sender's character through its connection's
 * CommandTarget, checks sapling count, then casts a ray down just ahead of the character. If the
 * ray hits PlantableGround, it spends a sapling and spawns a random prefab from the TreeRegistry
 * buffer. It answers with code 0 (planted), 1 (bad spot) or 2 (no saplings). Structural changes go
 * into one command buffer played back after the loop, and every request entity is destroyed on
 * every path.
 */
using Unity.Entities;
using Unity.NetCode;
using Unity.Mathematics;
using Unity.Transforms;
using Unity.Physics;

[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation, WorldSystemFilterFlags.LocalSimulation)]
public partial struct TreePlantingServerSystem : ISystem
{
    /// <summary>
    /// The generator lives in the system struct, so its state carries across updates. The fixed
    /// seed in OnCreate gives the same prefab sequence on every server run.
    /// </summary>
    private Random random;

    public void OnCreate(ref SystemState state)
    {
        random = new Random(123456);
        state.RequireForUpdate<PhysicsWorldSingleton>();
    }

    public void OnUpdate(ref SystemState state)
    {
        // Without a registry, requests are left untouched and get processed on a later frame once
        // it exists.
        if (!SystemAPI.HasSingleton<TreeRegistry>())
            return;

        var registryEntity = SystemAPI.GetSingletonEntity<TreeRegistry>();

        var treeBuffer =
            SystemAPI.GetBuffer<TreePrefabElement>(registryEntity);

        // With no prefabs, requests also wait rather than being answered.
        if (treeBuffer.Length == 0)
            return;

        var ecb = new EntityCommandBuffer(Unity.Collections.Allocator.Temp);

        foreach (var (request, rpc, entity) in
            SystemAPI
                .Query<RefRO<PlantTreeRequestRpc>,
                       RefRO<ReceiveRpcCommandRequest>>()
                .WithEntityAccess())
        {
            var sourceConnection =
                rpc.ValueRO.SourceConnection;

            // 🔥 Get player character
            if (!state.EntityManager.HasComponent<CommandTarget>(sourceConnection))
            {
                // A connection with no CommandTarget has its request dropped with no reply sent.
                ecb.DestroyEntity(entity);
                continue;
            }

            var target =
                state.EntityManager.GetComponentData<CommandTarget>(sourceConnection);

            // A missing, destroyed or transform-less character is also dropped silently.
            if (target.targetEntity == Entity.Null ||
                !state.EntityManager.Exists(target.targetEntity) ||
                !state.EntityManager.HasComponent<LocalTransform>(target.targetEntity))
            {
                ecb.DestroyEntity(entity);
                continue;
            }

            var transform =
                state.EntityManager.GetComponentData<LocalTransform>(
                    target.targetEntity);

            // 🔥 Check if player has saplings
            int saplings =
                PlayerInventorySystem.GetSaplings(target.targetEntity, ref state);

            // Saplings are checked before the raycast, so an empty inventory gets code 2 even on
            // valid ground.
            if (saplings <= 0)
            {
                // Send failure (no saplings)
                var failEntity = ecb.CreateEntity();
                ecb.AddComponent(failEntity, new PlantTreeResultRpc
                {
                    Result = 2
                });
                ecb.AddComponent(failEntity, new SendRpcCommandRequest
                {
                    TargetConnection = sourceConnection
                });

                ecb.DestroyEntity(entity);
                continue;
            }

            // 🔥 Raycast slightly forward
            float3 forward = math.forward(transform.Rotation);
            // Example: a character at (0,0,0) facing +z gives rayStart (0,0,2). The ray then runs
            // from (0,2,2) down to (0,-3,2).
            float3 rayStart = transform.Position + forward * 2f;

            var physicsWorld = SystemAPI.GetSingleton<PhysicsWorldSingleton>();

            var rayInput = new RaycastInput
            {
                Start = rayStart + new float3(0f, 2f, 0f),
                End = rayStart - new float3(0f, 5f, 0f),
                Filter = CollisionFilter.Default,
            };

            // CastRay reports the closest hit along the ray.
            if (physicsWorld.CastRay(rayInput, out var hit))
            {
                // 🔥 Check raycast hit type
                var hitEntity = physicsWorld.Bodies[hit.RigidBodyIndex].Entity;

                if (state.EntityManager.HasComponent<PlantableGround>(hitEntity))
                {
                    // The sapling is spent immediately, while the tree itself only appears when
                    // the buffer plays back.
                    PlayerInventorySystem.SpendSapling(target.targetEntity, ref state);
                    var spawnPosition = hit.Position;

                    // The upper bound is exclusive, so the index stays within [0, Length).
                    int randomIndex = random.NextInt(0, treeBuffer.Length);
                    var prefabEntity = treeBuffer[randomIndex].Prefab;

                    var newTree = ecb.Instantiate(prefabEntity);

                    // The tree is placed at the hit point with no rotation and one-tenth scale.
                    ecb.SetComponent(newTree,
                        LocalTransform.FromPositionRotationScale(
                            spawnPosition,
                            quaternion.identity,
                            .1f));

                    // Send success response
                    var successEntity = ecb.CreateEntity();
                    ecb.AddComponent(successEntity, new PlantTreeResultRpc
                    {
                        Result = 0
                    });
                    ecb.AddComponent(successEntity, new SendRpcCommandRequest
                    {
                        TargetConnection = sourceConnection
                    });

                    ecb.DestroyEntity(entity);
                    continue;
                }
            }

            // ❌ Raycast failed or ground not plantable
            var failInvalidEntity = ecb.CreateEntity();
            ecb.AddComponent(failInvalidEntity, new PlantTreeResultRpc
            {
                Result = 1
            });
            ecb.AddComponent(failInvalidEntity, new SendRpcCommandRequest
            {
                TargetConnection = sourceConnection
            });

            ecb.DestroyEntity(entity);
        }

        // Played back after the loop, so spawns, replies and request removals all land together.
        ecb.Playback(state.EntityManager);
        ecb.Dispose();
    }
}
