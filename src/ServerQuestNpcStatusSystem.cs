/*
 * Answers a client's NPC status request. It resolves the sender's player, finds the NPC whose
 * NPCId matches, works out whether that NPC's quest is Available, Active or Completed for this
 * player, and sends a QuestNpcStatusResponseRpc back to the requesting connection only. The status
 * starts as Available, becomes Completed if the player's CompletedQuest buffer holds the quest,
 * and can then be overwritten by the player's assigned quest. AreAllQuestObjectivesComplete also
 * sets IsComplete on objectives that reached their required amount, so answering a query changes
 * quest data.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;
using Unity.Transforms;

/// <summary>
/// Server system that handles NPC task status requests from clients.
/// </summary>
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
[UpdateInGroup(typeof(SimulationSystemGroup))]
public partial class ServerQuestNpcStatusSystem : SystemBase
{
    private EntityCommandBufferSystem _ecbSystem;
    private EntityQuery _npcQuery;
    private const float MaxInteractionDistance = 5f; // Maximum distance for proximity detection

    protected override void OnCreate()
    {
        _ecbSystem = World.GetOrCreateSystemManaged<BeginSimulationEntityCommandBufferSystem>();
        _npcQuery = GetEntityQuery(
            ComponentType.ReadOnly<NPCQuestData>(),
            ComponentType.ReadOnly<LocalTransform>()
        );
        // The system does not update while no entity has a NetworkId.
        RequireForUpdate<NetworkId>();
    }

    protected override void OnUpdate()
    {
        var ecb = _ecbSystem.CreateCommandBuffer();
        var em = EntityManager;

        // Process all RPC requests for NPC status
        foreach (var (rpcData, entity) in
            SystemAPI.Query<RefRO<QuestNpcStatusRequestRpc>>()
                .WithAll<ReceiveRpcCommandRequest>()
                .WithEntityAccess())
        {
            // The request component is read through EntityManager because the query only filters
            // on it with WithAll.
            var rpcReq = em.GetComponentData<ReceiveRpcCommandRequest>(entity);
            if (rpcReq.IsConsumed)
                continue;

            var sourceConnection = rpcReq.SourceConnection;
            // A missing connection drops the request with no response, since there is nowhere to
            // send one.
            if (sourceConnection == Entity.Null || !em.Exists(sourceConnection))
            {
                ecb.DestroyEntity(entity);
                continue;
            }

            // Get PlayerId from connection
            if (!em.HasComponent<CommandTarget>(sourceConnection))
            {
                Debug.LogWarning($"[QUEST NPC STATUS] Connection has no CommandTarget");
                ecb.DestroyEntity(entity);
                continue;
            }

            var playerEntity = em.GetComponentData<CommandTarget>(sourceConnection).targetEntity;
            if (playerEntity == Entity.Null || !em.Exists(playerEntity))
            {
                Debug.LogWarning($"[QUEST NPC STATUS] Connection has no valid player entity");
                ecb.DestroyEntity(entity);
                continue;
            }

            // Get NPC string ID from RPC
            string npcIdStr = rpcData.ValueRO.NPCId.ToString();
            
            // Find NPC entity by its NPCQuestData.NPCId
            Entity npcEntity = Entity.Null;
            // This linear scan is repeated for each request, and the first match wins, so
            // duplicate NPCIds resolve to whichever entity the query returns first.
            var npcEntities = _npcQuery.ToEntityArray(Allocator.Temp);
            for (int n = 0; n < npcEntities.Length; n++)
            {
                var npcEnt = npcEntities[n];
                string currentNpcId = em.GetComponentData<NPCQuestData>(npcEnt).NPCId.ToString();
                if (currentNpcId == npcIdStr)
                {
                    npcEntity = npcEnt;
                    break;
                }
            }
            npcEntities.Dispose();
            // An unmatched id drops the request, and the client gets no response.
            if (npcEntity == Entity.Null || !em.Exists(npcEntity))
            {
                Debug.LogWarning($"[QUEST NPC STATUS] NPC entity not found for ID {npcIdStr}");
                ecb.DestroyEntity(entity);
                continue;
            }

            var npcData = em.GetComponentData<NPCQuestData>(npcEntity);
            
            // Determine task status for this player
            NPCQuestStatus taskStatus = NPCQuestStatus.Available;
            string npcQuestId = npcData.QuestId.ToString();

            // Quests the player has finished are kept in the CompletedQuest buffer
            if (em.HasBuffer<CompletedQuest>(playerEntity))
            {
                // The loop does not break, and any matching entry yields Completed.
                foreach (var completed in em.GetBuffer<CompletedQuest>(playerEntity))
                {
                    if (completed.QuestId.ToString() == npcQuestId)
                        taskStatus = NPCQuestStatus.Completed;
                }
            }

            // Loop through the quests assigned to this player
            foreach (var (questRef, assigned, questEntity) in
                SystemAPI.Query<RefRO<Quest>, RefRO<AssignedToPlayer>>()
                    .WithEntityAccess())
            {
                var quest = questRef.ValueRO;
                string questId = quest.QuestId.ToString();

                // Only the assignment for this player and for the NPC's own quest is considered.
                if (assigned.ValueRO.PlayerEntity != playerEntity || questId != npcQuestId) continue;

                // Check if player completed this quest
                if (AreAllQuestObjectivesComplete(em, playerEntity, questId))
                {
                    taskStatus = NPCQuestStatus.Completed;

                    Debug.Log($"[QUEST NPC STATUS] NPC={npcIdStr}, Player={playerEntity.Index}, Quest={questId}, TaskComplete=true");
                }
                else if (quest.State == QuestState.Active)
                {
                    taskStatus = NPCQuestStatus.Active;
                    Debug.Log($"[QUEST NPC STATUS] NPC={npcIdStr}, Player={playerEntity.Index}, Quest={questId} not all objectives complete");
                }
            }

            // Send response to client
            var responseRpc = new QuestNpcStatusResponseRpc
            {
                NPCId = npcIdStr,
                QuestId = npcQuestId,
                Status = taskStatus
            };

            var responseEntity = ecb.CreateEntity();
            ecb.AddComponent(responseEntity, responseRpc);
            // Setting TargetConnection sends the response to the requester alone.
            ecb.AddComponent(responseEntity, new SendRpcCommandRequest { TargetConnection = sourceConnection });

            // Destroy the request RPC
            ecb.DestroyEntity(entity);
        }
    }

    /// <summary>
    /// Finds this player's first assignment of questId again and returns false if it is missing,
    /// not Active, or has no QuestObjective buffer. Otherwise it flags the objectives that reached
    /// their amount and reports whether all of them are complete. An empty buffer returns true.
    /// </summary>
    private bool AreAllQuestObjectivesComplete(EntityManager em, Entity playerEntity, string questId)
    {
        Quest quest = default;
        Entity questEntity = Entity.Null;
        bool found = false;

        foreach (var (q, assigned, qEntity) in
            SystemAPI.Query<RefRO<Quest>, RefRO<AssignedToPlayer>>().WithEntityAccess())
        {
            if (assigned.ValueRO.PlayerEntity == playerEntity && q.ValueRO.QuestId.ToString() == questId)
            {
                quest = q.ValueRO;
                questEntity = qEntity;
                found = true;
                break;
            }
        }

        if (!found) return false; // Quest missing

        if (quest.State != QuestState.Active)
            return false;

        if (!em.HasBuffer<QuestObjective>(questEntity)) return false;

        var buffer = em.GetBuffer<QuestObjective>(questEntity);

        // Mark objectives that reached their required amount as completed
        bool allComplete = true;
        for (int i = 0; i < buffer.Length; i++)
        {
            var o = buffer[i];

            // Flags persist, so an objective stays complete even if CurrentAmount later drops.
            if (o.IsComplete) continue;

            // For example, 3 of 3 is flagged and written back, while 2 of 3 makes the result
            // false.
            bool isComplete = o.CurrentAmount >= o.RequiredAmount;

            if (isComplete)
            {
                o.IsComplete = true;
                // The indexer returns a copy, so the modified struct must be stored back into the
                // buffer.
                buffer[i] = o;
            }
            else
            {
                allComplete = false;
            }
        }

        return allComplete;
    }
}
