/*
 * Handles QuestAcceptRpc requests on the server. Each request must come from a live connection
 * whose CommandTarget player has character data and a transform, carry nonblank ids, and name an
 * interactable quest-giver NPC that offers that quest within 5 units. Valid requests are collected
 * during the query and granted afterwards through QuestGiverSystem.TryGrantQuest. Each result is
 * sent back to its connection as a QuestAcceptResultRpc. Every request entity, accepted or
 * rejected, is destroyed through the command buffer, and the response entities are created through
 * the same buffer.
 */
using Unity.Entities;
using Unity.NetCode;
using Unity.Transforms;
using Unity.Mathematics;
using Unity.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Server: Receives quest accept requests and grants quests to players.
/// </summary>
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
[UpdateInGroup(typeof(SimulationSystemGroup))]
public partial class ServerQuestAcceptSystem : SystemBase
{
    /// <summary>
    /// Taken from BeginSimulationEntityCommandBufferSystem, so destroyed requests and new response
    /// entities take effect when that system next plays back.
    /// </summary>
    private EntityCommandBufferSystem _ecbSystem;
    private QuestGiverSystem _questGiver;
    /// <summary>
    /// Compared squared against distancesq with a strict &gt;, so 5 becomes 25, and a player
    /// exactly 5 units away (for example offset 3,4,0) is still accepted.
    /// </summary>
    private const float MaxInteractionDistance = 5f;

    protected override void OnCreate()
    {
        _ecbSystem = World.GetOrCreateSystemManaged<BeginSimulationEntityCommandBufferSystem>();
        // Looked up only once, so QuestGiverSystem must already exist when this system is created;
        // otherwise the field stays null and OnUpdate returns at once.
        _questGiver = World.GetExistingSystemManaged<QuestGiverSystem>();
    }

    protected override void OnUpdate()
    {
        if (_questGiver == null)
            return;

        // Grants are deferred to a second loop so that TryGrantQuest is not called while the RPC
        // query is being iterated.
        var acceptances = new List<PendingQuestAcceptance>();
        var ecb = _ecbSystem.CreateCommandBuffer();
        var em = EntityManager;

        // Process incoming QuestAcceptRpc requests
        foreach (var (rpcRequest, acceptRpc, entity) in
                 SystemAPI.Query<RefRO<ReceiveRpcCommandRequest>, RefRO<QuestAcceptRpc>>()
                 .WithEntityAccess())
        {
            var connectionEntity = rpcRequest.ValueRO.SourceConnection;

            // Validate connection
            if (connectionEntity == Entity.Null || !em.Exists(connectionEntity) ||
                !em.HasComponent<CommandTarget>(connectionEntity))
            {
                Debug.LogWarning($"[QuestAccept] Rejected: Invalid connection.");
                // Every rejection destroys the request; otherwise the same entity would match the
                // query again on the next update.
                ecb.DestroyEntity(entity);
                continue;
            }

            var commandTarget = em.GetComponentData<CommandTarget>(connectionEntity);
            // The player entity is resolved from the sending connection rather than from the RPC
            // payload.
            Entity playerEntity = commandTarget.targetEntity;

            // Validate player
            if (playerEntity == Entity.Null || !em.Exists(playerEntity) ||
                !em.HasComponent<CharacterSelectionData>(playerEntity) ||
                !em.HasComponent<LocalTransform>(playerEntity))
            {
                Debug.LogWarning($"[QuestAccept] Rejected: Invalid player.");
                ecb.DestroyEntity(entity);
                continue;
            }

            // Converted to managed strings for comparison with NPC data and for storage in the
            // pending list.
            string requestedQuestId = acceptRpc.ValueRO.QuestId.ToString();
            string requestedNpcId = acceptRpc.ValueRO.NPCId.ToString();

            // Validate the request refers to a live quest giver and the player is in range.
            if (string.IsNullOrWhiteSpace(requestedQuestId) ||
                string.IsNullOrWhiteSpace(requestedNpcId))
            {
                Debug.LogWarning("[QuestAccept] Rejected: Empty IDs.");
                ecb.DestroyEntity(entity);
                continue;
            }

            float3 playerPosition = em.GetComponentData<LocalTransform>(playerEntity).Position;
            bool npcOffersRequestedQuest = false;
            float maxInteractionDistanceSq = MaxInteractionDistance * MaxInteractionDistance;
            // Stops at the first NPC whose id matches, so any failed check on that NPC rejects the
            // request without trying other NPCs.
            foreach (var (npcData, transform) in
                     SystemAPI.Query<RefRO<NPCQuestData>, RefRO<LocalTransform>>())
            {
                if (npcData.ValueRO.NPCId.ToString() != requestedNpcId)
                    continue;

                if (!npcData.ValueRO.Interactable ||
                    npcData.ValueRO.NPCType != (byte)NPCInteract.NPCType.QuestGiver)
                    break;

                if (npcData.ValueRO.QuestId.ToString() != requestedQuestId)
                    break;

                if (math.distancesq(playerPosition, transform.ValueRO.Position) > maxInteractionDistanceSq)
                    break;

                npcOffersRequestedQuest = true;
                break;
            }

            if (!npcOffersRequestedQuest)
            {
                Debug.LogWarning(
                    $"[QuestAccept] Rejected: Invalid NPC/quest offer or player too far. NPC={requestedNpcId}, Quest={requestedQuestId}");
                ecb.DestroyEntity(entity);
                continue;
            }

            // Queue quest acceptance for processing
            acceptances.Add(new PendingQuestAcceptance
            {
                Player = playerEntity,
                QuestId = requestedQuestId,
                Connection = connectionEntity
            });

            // Destroy RPC
            ecb.DestroyEntity(entity);
        }

        // Process pending acceptances and send response RPCs
        foreach (var acceptance in acceptances)
        {
            // Stays false when the player entity no longer exists, and in that case no response
            // RPC is created.
            bool success = false;
            if (EntityManager.Exists(acceptance.Player))
            {
                success = _questGiver.TryGrantQuest(acceptance.Player, acceptance.QuestId);

                // This component was required during validation; here it only supplies the name
                // for the log.
                var csd = EntityManager.GetComponentData<CharacterSelectionData>(acceptance.Player);
                string characterName = csd.CharacterName.ToString();
                Debug.Log(success
                    ? $"[QuestAccept] Accepted {acceptance.QuestId} for {characterName}"
                    : $"[QuestAccept] Grant denied: {acceptance.QuestId}");

                // Send result back to client
                if (acceptance.Connection != Entity.Null && EntityManager.Exists(acceptance.Connection))
                {
                    // The response is sent whether the grant succeeded or failed, with Success
                    // carrying the outcome.
                    var rpcEntity = ecb.CreateEntity();
                    ecb.AddComponent(rpcEntity, new SendRpcCommandRequest
                    {
                        TargetConnection = acceptance.Connection
                    });
                    ecb.AddComponent(rpcEntity, new QuestAcceptResultRpc
                    {
                        Success = success
                    });

                    Debug.Log($"[QuestAccept] Sent confirmation to {characterName}: Success={success}");
                }
            }
        }

        // Registers this system's dependency so the buffer system completes it before playback.
        _ecbSystem.AddJobHandleForProducer(Dependency);
    }

    /// <summary>
    /// Holds one validated request between the two loops; the managed string keeps it in a managed
    /// List.
    /// </summary>
    private struct PendingQuestAcceptance
    {
        public Entity Player;
        public string QuestId;
        public Entity Connection;
    }
}
