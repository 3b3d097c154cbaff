/*
 * Handles quest NPC status RPCs on the client by finding the scene NPC whose npcId and questId
 * both match, then opening the matching UI. A Completed status opens the greeting, and any other
 * status opens the quest window with that status.
 */
using Unity.NetCode;
using Unity.Entities;
using UnityEngine;

[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class QuestNpcStatusClientSystem : SystemBase
{
    protected override void OnCreate()
    {
        RequireForUpdate<NetworkId>();
    }

    protected override void OnUpdate()
    {
        // Destroys are queued here because entities can't be removed while the query is being
        // iterated; they are played back after the loop.
        var ecb = new EntityCommandBuffer(Unity.Collections.Allocator.Temp);

        foreach (var (response, entity) in SystemAPI
                .Query<RefRO<QuestNpcStatusResponseRpc>>()
                .WithAll<ReceiveRpcCommandRequest, QuestNpcStatusResponseRpc>()
                .WithEntityAccess())
        {
            var rpc = response.ValueRO;
            string npcId = rpc.NPCId.ToString();
            string questId = rpc.QuestId.ToString();
            NPCQuestStatus status = rpc.Status;

            Debug.Log($"[QuestStatusClient] Received: NPC={npcId}, Quest={questId}, Status={status}");

            // Every NPCInteract in the scene is scanned for each message, and the first one
            // matching both ids is used.
            var allNpcs = Object.FindObjectsByType<NPCInteract>(FindObjectsSortMode.None);
            NPCInteract matchingNpc = null;

            foreach (var npc in allNpcs)
            {
                if (npc != null && npc.npcId == npcId && npc.questId == questId)
                {
                    matchingNpc = npc;
                    break;
                }
            }

            if (matchingNpc == null)
            {
                Debug.LogWarning($"[QuestStatusClient] NPC not found: {npcId}");
            }
            else
            {
                var questUI = Object.FindFirstObjectByType<QuestWindowController>();
                if (questUI == null)
                {
                    Debug.LogWarning($"[QuestStatusClient] QuestWindowController not found.");
                }
                else
                {
                    if (status == NPCQuestStatus.Completed)
                    {
                        questUI.ShowGreeting(matchingNpc);
                    }
                    else
                    {
                        // Any status other than Completed, such as an active or available quest,
                        // goes to the quest window.
                        questUI.ShowQuest(questId, matchingNpc, status); 
                    }
                }
            }

            // The RPC entity is destroyed even when the NPC or UI isn't found, so each message is
            // handled once.
            ecb.DestroyEntity(entity);
        }

        ecb.Playback(EntityManager);
        ecb.Dispose();
    }
}
