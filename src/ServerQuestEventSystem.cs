/*
 * Handles QuestEventRpc entities received on the server. It checks the sender's connection and
 * player, accepts only "TALK" events whose target NPC stands within reach of that player, and
 * queues a QuestEvent with amount 1 and the player as SourceEntity. All structural changes go
 * through a command buffer from BeginSimulationEntityCommandBufferSystem. Each unconsumed RPC
 * entity is destroyed, whether it is accepted or rejected.
 */
using Unity.Entities;
using Unity.Collections;
using Unity.NetCode;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;

/// <summary>
/// Server system that receives QuestEventRpc from clients and converts to QuestEvent.
/// </summary>
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
[UpdateInGroup(typeof(SimulationSystemGroup))]
public partial class ServerQuestEventSystem : SystemBase
{
    /// <summary>
    /// Commands recorded here play back when that system next runs, at the start of the following
    /// simulation update, so destroyed RPC entities are gone before this system sees them again.
    /// </summary>
    private EntityCommandBufferSystem _ecbSystem;
    /// <summary>
    /// Compared squared below, so 5 becomes 25 and no square root is needed.
    /// </summary>
    private const float MaxTalkDistance = 5f;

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
            // Consumed requests are skipped and left in place, not destroyed.
            if (request.ValueRO.IsConsumed)
                continue;

            var src = request.ValueRO.SourceConnection;
            // CommandTarget maps the connection to its player entity, and without it the RPC
            // cannot be tied to a player.
            if (src == Entity.Null || !em.Exists(src) || !em.HasComponent<CommandTarget>(src))
            {
                Debug.LogWarning("[QUEST RPC] Rejected: Invalid source connection or missing CommandTarget.");
                ecb.DestroyEntity(entity);
                continue;
            }

            var playerEntity = em.GetComponentData<CommandTarget>(src).targetEntity;
            // LocalTransform is required because the reach check below reads the player's
            // position.
            if (playerEntity == Entity.Null || !em.Exists(playerEntity) || !em.HasComponent<LocalTransform>(playerEntity))
            {
                Debug.LogWarning("[QUEST RPC] Rejected: Connection has no valid player entity.");
                ecb.DestroyEntity(entity);
                continue;
            }

            var e = rpc.ValueRO;

            string typeStr = e.EventType.ToString();
            string targetStr = e.TargetId.ToString();

            // A client reports only a talk, one at a time, with an NPC that the player stands near.
            float3 playerPosition = em.GetComponentData<LocalTransform>(playerEntity).Position;
            bool nearNpc = false;
            // This visits every NPC without breaking out and ORs the results, so any NPC with a
            // matching id in range is enough. For example, a player at (0,0,0) and an NPC at
            // (3,0,4) gives distancesq 25 <= 25, which is accepted, while an NPC at (3,0,4.1)
            // gives 25.81 and is rejected.
            foreach (var (npcData, transform) in SystemAPI.Query<RefRO<NPCQuestData>, RefRO<LocalTransform>>())
                nearNpc |= npcData.ValueRO.NPCId.ToString() == targetStr &&
                           math.distancesq(playerPosition, transform.ValueRO.Position) <= MaxTalkDistance * MaxTalkDistance;
            // The type match is exact and case-sensitive, so "talk" is rejected.
            if (typeStr != "TALK" || !nearNpc)
            {
                Debug.LogWarning($"[QUEST RPC] Rejected: {typeStr} {targetStr} is no talk with an NPC in reach.");
                ecb.DestroyEntity(entity);
                continue;
            }
            // Each accepted RPC counts as exactly one event.
            int amount = 1;

            // --- Spawn ECS QuestEvent entity ---
            var newEntity = ecb.CreateEntity();
            // SourceEntity is the player resolved from the connection, not anything named in the
            // RPC payload.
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
