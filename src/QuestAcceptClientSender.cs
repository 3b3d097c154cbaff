/*
 * Turns an accept click in the quest window into a QuestAcceptRpc sent from the first live client
 * world. Awake subscribes to the window controller on the same GameObject and OnDestroy
 * unsubscribes, so clicks only reach the handler while this component exists. Each valid click
 * creates one entity that carries the RPC data and a SendRpcCommandRequest, which NetCode then
 * sends.
 */
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;

public class QuestAcceptClientSender : MonoBehaviour
{
    private QuestWindowController questWindow;

    private void Awake()
    {
        questWindow = GetComponent<QuestWindowController>();
        // Without the controller no subscription is made, so this component never sends anything.
        if (questWindow == null)
        {
            Debug.LogError("[QuestAccept] QuestWindowController missing!");
            return;
        }

        // Listen for accept button clicks
        questWindow.AcceptRequested += SendQuestAcceptRequest;
    }

    private void OnDestroy()
    {
        if (questWindow != null)
        {
            questWindow.AcceptRequested -= SendQuestAcceptRequest;
        }
    }

    private void SendQuestAcceptRequest(string questId, string npcId)
    {
        if (string.IsNullOrWhiteSpace(questId) || string.IsNullOrWhiteSpace(npcId))
        {
            Debug.LogWarning("[QuestAccept] Invalid quest or NPC ID.");
            return;
        }

        // The first created world in ClientWorlds wins, so any later client worlds are never used
        // for sending.
        World clientWorld = null;
        if (ClientServerBootstrap.ClientWorlds != null)
        {
            foreach (var w in ClientServerBootstrap.ClientWorlds)
            {
                if (w != null && w.IsCreated)
                {
                    clientWorld = w;
                    break;
                }
            }
        }

        if (clientWorld == null)
        {
            Debug.LogWarning("[QuestAccept] ClientWorld not found.");
            return;
        }

        var em = clientWorld.EntityManager;
        var entity = em.CreateEntity();

        var rpc = new QuestAcceptRpc
        {
            QuestId = new Unity.Collections.FixedString64Bytes(questId),
            NPCId = new Unity.Collections.FixedString64Bytes(npcId)
        };

        em.AddComponentData(entity, rpc);
        // TargetConnection is left at its default, which on a client sends the RPC to the server
        // connection.
        em.AddComponent<SendRpcCommandRequest>(entity);

        Debug.Log($"[QuestAccept] Request sent | Quest={questId} | NPC={npcId}");
    }
}
