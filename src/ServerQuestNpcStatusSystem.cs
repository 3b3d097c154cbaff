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
            var rpcReq = em.GetComponentData<ReceiveRpcCommandRequest>(entity);
            if (rpcReq.IsConsumed)
                continue;

            var sourceConnection = rpcReq.SourceConnection;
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
            
            // Find NPC entity by converting string ID back to entity
            Entity npcEntity = ServerQuestNpcManager.GetNpcEntityById(npcIdStr);
            if (npcEntity == Entity.Null)
            {
                // Fallback: search all NPCs if not found in registry
                var npcEntities = _npcQuery.ToEntityArray(Allocator.Temp);
                for (int n = 0; n < npcEntities.Length; n++)
                {
                    var npcEnt = npcEntities[n];
                    string currentNpcId = ServerQuestNpcManager.GetNpcIdFromEntity(npcEnt);
                    if (currentNpcId == npcIdStr)
                    {
                        npcEntity = npcEnt;
                        break;
                    }
                }
                npcEntities.Dispose();
            }
            if (npcEntity == Entity.Null || !em.Exists(npcEntity))
            {
                Debug.LogWarning($"[QUEST NPC STATUS] NPC entity not found for ID {npcIdStr}");
                ecb.DestroyEntity(entity);
                continue;
            }

            // Check if NPC has the QuestLinker pointing to a valid NPC component
            if (!em.HasComponent<QuestLinker>(npcEntity))
            {
                Debug.LogWarning($"[QUEST NPC STATUS] NPC entity {npcIdStr} has no QuestLinker");
                ecb.DestroyEntity(entity);
                continue;
            }
            
            var questLinker = em.GetComponentData<QuestLinker>(npcEntity);
            if (questLinker.NPCEntity == Entity.Null || !em.Exists(questLinker.NPCEntity))
            {
                Debug.LogWarning($"[QUEST NPC STATUS] NPC entity {npcIdStr} QuestLinker points to invalid entity");
                ecb.DestroyEntity(entity);
                continue;
            }
            
            // Get NPC data from the linked NPC component
            if (!em.HasComponent<NPCQuestData>(questLinker.NPCEntity))
            {
                Debug.LogWarning($"[QUEST NPC STATUS] NPC entity {npcIdStr} QuestLinker points to entity without NPCQuestData");
                ecb.DestroyEntity(entity);
                continue;
            }
            
            var npcData = em.GetComponentData<NPCQuestData>(questLinker.NPCEntity);
            
            // Determine task status for this player
            byte taskStatus = (byte)npcData.BaseTaskState;
            string activeQuestId = npcData.BaseRequiredQuestId.ToString();
            string completedDisplayText = npcData.BaseDialogText.ToString();

            // Loop through all quest definitions to find requirements
            foreach (var (questRef, questEntity) in
                SystemAPI.Query<RefRO<Quest>>()
                    .WithEntityAccess())
            {
                var questDef = questRef.ValueRO;
                string questId = ServerQuestManager.GetQuestIdFromEntity(questEntity);

                if (string.IsNullOrEmpty(questId)) continue;

                // Check if quest requires task complete at this NPC
                if (npcData.BaseCompleteTaskQuestRequired != QuestRequirementType.None)
                {
                    string requiredId = questDef.RequiredTaskId.ToString();
                    if (string.Equals(requiredId, npcIdStr, System.StringComparison.OrdinalIgnoreCase))
                    {
                        // Check if player completed this quest
                        if (AreAllQuestObjectivesComplete(em, playerEntity, questId))
                        {
                            byte requirementType = (byte)questDef.RequirementType;
                            if (requirementType != (byte)QuestRequirementType.None)
                            {
                                taskStatus = requirementType;
                                activeQuestId = questId;
                                completedDisplayText = questDef.NextTaskDialogText.ToString();

                                Debug.Log($"[QUEST NPC STATUS] NPC={npcIdStr}, Player={playerEntity.Index}, Quest={questId}, TaskComplete=true");
                            }
                        }
                        else
                        {
                            Debug.Log($"[QUEST NPC STATUS] NPC={npcIdStr}, Player={playerEntity.Index}, Quest={questId} not all objectives complete - no requirement");
                        }
                    }
                }
            }

            bool isSeen = true;
            
            // Send response to client
            var responseRpc = new QuestNpcStatusResponseRpc
            {
                NPCId = npcIdStr,
                TaskStatus = taskStatus,
                IsSeenByPlayer = isSeen ? (byte)1 : (byte)0,
                ActiveQuestId = activeQuestId,
                CompletedDisplayText = completedDisplayText
            };

            var responseEntity = ecb.CreateEntity();
            ecb.AddComponent(responseEntity, responseRpc);
            ecb.AddComponent<SendRpcCommandRequest>(responseEntity);
            ecb.AddComponent(responseEntity, new TargetConnection { Value = sourceConnection });

            // Destroy the request RPC
            ecb.DestroyEntity(entity);
        }
    }

    private bool AreAllQuestObjectivesComplete(EntityManager em, Entity playerEntity, string questId)
    {
        Quest questDef = default;
        bool found = false;

        foreach (var (q, qEntity) in SystemAPI.Query<RefRO<Quest>>().WithEntityAccess())
        {
            if (ServerQuestManager.GetQuestIdFromEntity(qEntity) == questId)
            {
                questDef = q.ValueRO;
                found = true;
                break;
            }
        }

        if (!found) return false; // Quest definition missing

        if (!em.HasBuffer<QuestLogEntry>(playerEntity)) return false;

        var log = em.GetBuffer<QuestLogEntry>(playerEntity);
        bool foundLog = false;
        QuestLogEntry logEntry = default;

        // Loop dynamic buffer for quest progress
        foreach (var entry in log)
        {
            if (ServerQuestManager.GetQuestIdFromHash(entry.QuestId) == questId)
            {
                logEntry = entry;
                foundLog = true;
                break;
            }
        }

        if (!foundLog) return false;

        if (logEntry.State != QuestState.Active &&
            logEntry.State != QuestState.ReadyToTurnIn)
            return false;

        var buffer = em.GetBuffer<ObjectiveProgress>(playerEntity);

        // Mark objectives that reached their required amount as completed
        bool allComplete = true;
        for (int i = 0; i < buffer.Length; i++)
        {
            var o = buffer[i];

            if (o.IsCompleted) continue;

            bool isComplete = o.CurrentAmount >= o.RequiredAmount;

            if (isComplete)
            {
                o.IsCompleted = true;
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
