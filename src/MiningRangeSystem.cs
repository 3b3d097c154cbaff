/*
 * Runs on the server and answers each received CheckMiningRangeRpc by finding the requesting
 * connection's player and the nearest mineral resource that still has minerals and whose trigger
 * radius contains the player. The answer goes back as a MiningRangeResponseRpc to the same
 * connection, and every request entity is destroyed. Entity changes are recorded in a command
 * buffer and applied after the loop.
 */
using Unity.Entities;
using Unity.NetCode;
using Unity.Transforms;
using Unity.Mathematics;

[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial struct MiningRangeSystem : ISystem
{
    public void OnUpdate(ref SystemState state)
    {
        // Creating and destroying entities directly while iterating a query is not allowed, so
        // these changes are deferred until Playback.
        EntityCommandBuffer ecb = new EntityCommandBuffer(Unity.Collections.Allocator.Temp);
        foreach (var (rpc, receiveRpc, rpcEntity) in
                 SystemAPI.Query<RefRO<CheckMiningRangeRpc>, RefRO<ReceiveRpcCommandRequest>>()
                          .WithAll<CheckMiningRangeRpc, ReceiveRpcCommandRequest>()
                          .WithEntityAccess())
        {
            Entity sourceConnection = receiveRpc.ValueRO.SourceConnection;
            Entity playerEntity = Entity.Null;

            if (state.EntityManager.Exists(sourceConnection) &&
                state.EntityManager.HasComponent<CommandTarget>(sourceConnection))
            {
                playerEntity = state.EntityManager.GetComponentData<CommandTarget>(sourceConnection).targetEntity;
            }

            // Requests without a live player that has a transform are consumed with no reply.
            if (playerEntity == Entity.Null || !state.EntityManager.Exists(playerEntity) ||
                !state.EntityManager.HasComponent<LocalTransform>(playerEntity))
            {
                ecb.DestroyEntity(rpcEntity);
                continue;
            }

            float3 playerPos = state.EntityManager.GetComponentData<LocalTransform>(playerEntity).Position;

            // Defaults sent when no resource qualifies: not in range, id -1, Crystal.
            bool inRange = false;
            int resourceId = -1;
            MineralType mineralType = MineralType.Crystal;
            float closestDist = float.MaxValue;

            foreach (var (resource, trigger, pos, resourceEntity) in
                     SystemAPI.Query<RefRO<MineralResource>, RefRO<MiningTrigger>, RefRO<MineralPosition>>()
                              .WithEntityAccess())
            {
                if (resource.ValueRO.AvailableMinerals <= 0)
                    continue;

                float dist = math.distance(playerPos, pos.ValueRO.Value);
                // Each resource uses its own radius, and on a tie the first one found is kept.
                // Example: distances 3 and 5 with radii 4 and 10 both qualify, and 3 wins.
                if (dist <= trigger.ValueRO.DetectionRadius && dist < closestDist)
                {
                    closestDist = dist;
                    resourceId = resource.ValueRO.ResourceId;
                    mineralType = (MineralType)resource.ValueRO.MineralTypeByte;
                    inRange = true;
                }
            }

            Entity responseEntity = ecb.CreateEntity();
            ecb.AddComponent(responseEntity, new MiningRangeResponseRpc
            {
                InRange = inRange,
                ResourceId = resourceId,
                MineralType = mineralType
            });
            ecb.AddComponent(responseEntity, new SendRpcCommandRequest
            {
                TargetConnection = sourceConnection
            });

            // Destroying the request keeps it from being answered again on the next update.
            ecb.DestroyEntity(rpcEntity);
        }
        ecb.Playback(state.EntityManager);
        ecb.Dispose();
    }
}
