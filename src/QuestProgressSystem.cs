using Unity.Entities;
using Unity.NetCode;
using Unity.Collections;
using Unity.Transforms;
using Unity.Mathematics;
using Unity.Physics;
using UnityEngine;

/// <summary>
/// QuestProgressSystem: Processes queued QuestEvents against alive quests.
/// Iterates alive quests, matches objectives to events, and updates progress.
/// On quest completion: applies rewards, sends QuestSyncRpc, marks for save.
/// </summary>
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial class QuestProgressSystem : SystemBase
{
    private QuestSaveSystem _saveSystem;
    private EntityCommandBufferSystem _ecbSystem;
    private QuestGiverSystem _questGiver;

    [UnityEngine.Scripting.Preserve]
    protected override void OnCreate()
    {
        _saveSystem = World.GetExistingSystemManaged<QuestSaveSystem>();
        // Writes go through the end-of-simulation buffer, so the XP reward, the save flag and quest
        // destruction all land together after this system; the log and credits are written at once.
        _ecbSystem = World.GetOrCreateSystemManaged<EndSimulationEntityCommandBufferSystem>();
        _questGiver = World.GetExistingSystemManaged<QuestGiverSystem>();
    }

    protected override void OnUpdate()
    {
        var ecb = _ecbSystem.CreateCommandBuffer();

        foreach (var (evt, eventEntity) in SystemAPI.Query<RefRO<QuestEvent>>().WithEntityAccess())
        {
            Entity playerEntity = evt.ValueRO.SourceEntity;
            string eventType = evt.ValueRO.EventType.ToString();
            string targetId = evt.ValueRO.TargetId.ToString();

            foreach (var (quest, objectives, assigned, questEntity) in
                SystemAPI.Query<RefRW<Quest>, DynamicBuffer<QuestObjective>, RefRO<AssignedToPlayer>>()
                .WithEntityAccess())
            {
                if (assigned.ValueRO.PlayerEntity != playerEntity || quest.ValueRO.State != QuestState.Active)
                    continue;

                for (int i = 0; i < objectives.Length; i++)
                {
                    var o = objectives[i];
                    if (o.IsComplete || o.EventType.ToString() != eventType || o.TargetId.ToString() != targetId)
                        continue;
                    o.CurrentAmount = math.min(o.CurrentAmount + evt.ValueRO.Amount, o.RequiredAmount);
                    o.IsComplete = o.CurrentAmount >= o.RequiredAmount;
                    objectives[i] = o;
                }

                if (AllObjectivesComplete(objectives))
                {
                    // Completed now, so a later event in this frame does not reward it again.
                    quest.ValueRW.State = QuestState.Completed;
                    GiveQuestRewards(ecb, playerEntity, questEntity, quest.ValueRO,
                        quest.ValueRO.OwnerCharacterName.ToString());
                    Debug.Log($"[QuestProgress] Quest {quest.ValueRO.QuestId} completed by {quest.ValueRO.OwnerCharacterName}");
                }
            }

            ecb.DestroyEntity(eventEntity);
        }

        _ecbSystem.AddJobHandleForProducer(Dependency);
    }

    /// <summary>
    /// An empty objectives buffer counts as complete, because the loop never runs.
    /// </summary>
    private bool AllObjectivesComplete(DynamicBuffer<QuestObjective> objectives)
    {
        foreach (var o in objectives)
        {
            if (!o.IsComplete) return false;
        }
        return true;
    }

    private void GiveQuestRewards(EntityCommandBuffer ecb, Entity playerEntity,
        Entity questEntity, Quest quest, string playerName)
    {
        // Add completed quest record
        if (!EntityManager.HasBuffer<CompletedQuest>(playerEntity))
            ecb.AddBuffer<CompletedQuest>(playerEntity);
        // Both commands are queued in order, so at playback the buffer is added before the record
        // is appended to it.
        ecb.AppendToBuffer(playerEntity, new CompletedQuest
        {
            QuestId = quest.QuestId,
            CompletedTimestamp = System.DateTime.UtcNow.Ticks,
        });

        // Update quest log stats
        if (EntityManager.HasComponent<QuestLog>(playerEntity))
        {
            // Written at once, so another quest completed in this frame reads these counts.
            var log = EntityManager.GetComponentData<QuestLog>(playerEntity);
            log.ActiveQuestCount--;
            log.CompletedQuestCount++;
            log.TotalXPFromQuests += quest.RewardXP;
            EntityManager.SetComponentData(playerEntity, log);
        }

        // Apply XP reward
        if (quest.RewardXP > 0)
            LevelSystem.QueueAddExperience(ecb, playerEntity, quest.RewardXP, "QUEST");

        // Apply Credits reward
        if (quest.RewardCredits > 0)
        {
            if (EntityManager.HasComponent<PlayerInventoryData>(playerEntity))
            {
                var inv = EntityManager.GetComponentData<PlayerInventoryData>(playerEntity);
                inv.Credits += quest.RewardCredits;
                EntityManager.SetComponentData(playerEntity, inv);
            }
        }

        // Send QuestSyncRpc so client displays reward popup
        var targetConnection = FindConnectionForPlayer(playerEntity);
        // With no matching connection, no RPC is sent, but the rewards, save flag and destruction
        // still happen.
        if (targetConnection != Entity.Null)
        {
            var rpcEntity = ecb.CreateEntity();
            ecb.AddComponent(rpcEntity, new SendRpcCommandRequest
            {
                TargetConnection = targetConnection
            });
            // PlayerName, RemovedQuestId and the rewards carry values; the active-quest fields are
            // left empty.
            ecb.AddComponent(rpcEntity, new QuestSyncRpc
            {
                PlayerName = new FixedString64Bytes(playerName),
                RemovedQuestId = new FixedString128Bytes(quest.QuestId.ToString()),
                ActiveQuestId = new FixedString128Bytes(""),
                ActiveQuestName = new FixedString128Bytes(""),
                ActiveQuestObjectiveCurrent = 0,
                ActiveQuestObjectiveRequired = 0,
                ActiveQuestObjectiveDesc = new FixedString128Bytes(""),
                RewardXP = quest.RewardXP,
                RewardCredits = quest.RewardCredits,
            });
        }

        // Mark player for save
        ecb.AddComponent<NeedsQuestSave>(playerEntity);

        // Clean up quest entity (destroy alive quest data)
        ecb.DestroyEntity(questEntity);
    }

    private Entity FindConnectionForPlayer(Entity playerEntity)
    {
        foreach (var (targetRO, connEntity) in
            SystemAPI.Query<RefRO<CommandTarget>>()
            .WithAll<NetworkStreamConnection>()
            .WithEntityAccess())
        {
            // Returns the first connection whose command target is this player.
            if (targetRO.ValueRO.targetEntity == playerEntity)
                return connEntity;
        }
        return Entity.Null;
    }
}
