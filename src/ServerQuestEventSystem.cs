using Unity.Entities;
using Unity.Collections;
using Unity.NetCode;
using UnityEngine;

/// <summary>
/// Server system that receives QuestEventRpc from clients and converts to QuestEvent.
/// </summary>
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
[UpdateInGroup(typeof(SimulationSystemGroup))]
public partial class ServerQuestEventSystem : SystemBase
{
    private EntityCommandBufferSystem _ecbSystem;

    protected override void OnCreate()
    {
        _ecbSystem = World.GetOrCreateSystemManaged<BeginSimulationEntityCommandBufferSystem>();
    }

    protected override void OnUpdate()
    {
        var ecb = _ecbSystem.CreateCommandBuffer();
        var em = EntityManager;

        foreach (var (request, rpc, entity) in
            SystemAPI.Query<RefRO<ReceiveRpcCommandRequest>, RefRO<QuestEventRpc>>()
                .WithEntityAccess())
        {
            if (request.ValueRO.IsConsumed)
                continue;

            var src = request.ValueRO.SourceConnection;
            if (src == Entity.Null || !em.Exists(src) || !em.HasComponent<CommandTarget>(src))
            {
                Debug.LogWarning("[QUEST RPC] Rejected: Invalid source connection or missing CommandTarget.");
                ecb.DestroyEntity(entity);
                continue;
            }

            var playerEntity = em.GetComponentData<CommandTarget>(src).targetEntity;
            if (playerEntity == Entity.Null || !em.Exists(playerEntity))
            {
                Debug.LogWarning("[QUEST RPC] Rejected: Connection has no valid player entity.");
                ecb.DestroyEntity(entity);
                continue;
            }

            var e = rpc.ValueRO;

            string typeStr = e.EventType.ToString();
            string targetStr = e.TargetId.ToString();
            int amount = e.Amount;

            // --- Spawn ECS QuestEvent entity ---
            var newEntity = ecb.CreateEntity();
            ecb.AddComponent(newEntity, new QuestEvent
            {
                EventType = new FixedString64Bytes(typeStr),
                TargetId = new FixedString64Bytes(targetStr),
                Amount = amount,
                SourceEntity = playerEntity
            });

            ecb.DestroyEntity(entity);
        }
    }
}
