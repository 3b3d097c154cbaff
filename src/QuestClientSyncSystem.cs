/*
 * Runs only in the client simulation world and turns each incoming quest-sync RPC into local
 * state. For every RPC entity it reads the packed fields and drops a completed quest from the
 * QuestClientBuffer singleton. It then stores any active quest there and copies that quest onto
 * the matching character's CharacterSelectionData. Last, it asks the scene's QuestHUD to redraw.
 * Each processed RPC entity is queued for destruction and removed when the command buffer plays
 * back after the loop.
 */
using Unity.Burst;
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;
using Unity.Collections;

[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class QuestClientSyncSystem : SystemBase
{
    [UnityEngine.Scripting.Preserve]
    protected override void OnCreate()
    {
        // The system skips updates until some entity has a NetworkId, so RPCs are only handled
        // once this client's connection has been assigned an id.
        RequireForUpdate<NetworkId>();
    }

    [UnityEngine.Scripting.Preserve]
    protected override void OnUpdate()
    {
        // Destroying entities while SystemAPI.Query is iterating is a structural change, so
        // destruction is recorded here and applied in one batch after the loop.
        var ecb = new EntityCommandBuffer(Unity.Collections.Allocator.Temp);

        foreach (var (rpc,request, entity) in
                 SystemAPI.Query<RefRO<QuestSyncRpc>, RefRO<ReceiveRpcCommandRequest>>()
                     .WithEntityAccess())
        {
            string playerName = rpc.ValueRO.PlayerName.ToString();
            string questId    = rpc.ValueRO.ActiveQuestId.ToString();
            string questName  = rpc.ValueRO.ActiveQuestName.ToString();
            string questDesc  = rpc.ValueRO.QuestDescription.ToString();
            string removedId  = rpc.ValueRO.RemovedQuestId.ToString();
            int    current    = rpc.ValueRO.ActiveQuestObjectiveCurrent;
            int    required   = rpc.ValueRO.ActiveQuestObjectiveRequired;
            string objDesc    = rpc.ValueRO.ActiveQuestObjectiveDesc.ToString();
            int    xp         = rpc.ValueRO.RewardXP;
            int    credits    = rpc.ValueRO.RewardCredits;

            

            // If a quest was completed, remove it from the buffer so HUD clears
            if (!string.IsNullOrEmpty(removedId))
            {
                // Removal runs before the set step, so an RPC that carries both a completed quest
                // and a new active quest ends with only the new one in the buffer. With no buffer
                // instance, nothing is stored, but the log line still prints.
                QuestClientBuffer.Instance?.RemoveQuest(playerName, removedId);
                                Debug.Log($"[QUEST CLIENT] Removed completed quest: {removedId}");
            }

            //writing quest data to temp buffer
            if (!string.IsNullOrEmpty(questId))
            {
                // Every stored entry is marked active, and each value comes straight from the RPC
                // fields read above.
                QuestClientBuffer.Instance?.SetQuest(new QuestClientBuffer.QuestData
                {
                    PlayerName   = playerName,
                    QuestId      = questId,
                    QuestName    = questName,
                    QuestDescription = questDesc,
                    RewardXP     = xp,
                    RewardCredits= credits, 
                    CurrentObjective  = current,
                    RequiredObjective = required,
                    ObjectiveDesc     = objDesc,
                    IsActive          = true
                });
                Debug.Log($"[QUEST CLIENT] Synced {questName} | XP: {xp} | Credits: {credits}");
                // Write the active quest onto the matching character entity
                foreach (var (data, characterEntity) in
                    SystemAPI.Query<RefRO<CharacterSelectionData>>()
                        .WithEntityAccess())
                {
                    // Characters are matched by name only, and the break below means only the
                    // first entity with that name is updated.
                    if (data.ValueRO.CharacterName.ToString() != playerName) continue;

                    // RefRO gives a read-only view, so the component is copied, edited and written
                    // back through EntityManager. That write is not a structural change, so it is
                    // allowed during iteration.
                    var updated = data.ValueRO;
                    updated.ActiveQuestId       = new FixedString128Bytes(questId);
                    updated.ActiveQuestName     = new FixedString128Bytes(questName);
                    updated.ActiveQuestObjectiveCurrent = current;
                    updated.ActiveQuestObjectiveRequired = required;
                    updated.ActiveQuestObjectiveDesc = new FixedString128Bytes(objDesc);
                    EntityManager.SetComponentData(characterEntity, updated);
                    break;
                }

            }

            // The HUD lookup and refresh run for every RPC, even one with empty quest and removal
            // ids, and the scene is searched again on each pass.
            var hud = Object.FindFirstObjectByType<QuestHUD>();
            if (hud != null) hud.RefreshQuestDisplay();

            ecb.DestroyEntity(entity);
        }
       
        // Playback must happen before Dispose, or the queued destroys are lost and the RPC
        // entities would be handled again next frame.
        ecb.Playback(EntityManager);
        ecb.Dispose();
    }
}
