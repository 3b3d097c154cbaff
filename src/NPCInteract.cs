/*
 * Lets a scene NPC react to the local netcode player. It finds a client world, then each frame
 * reads that world's ECS data to get the player's ghost and its position. It shows or hides a
 * prompt when the player enters or leaves range. On E it sends a TALK quest RPC and opens the UI
 * for npcType. The player lookup is cached in playerEntity and redone every half second, when the
 * entity is gone, or after the connection's NetworkId changes. Panels, except the profession
 * panel, are found by a scene search each time they open or close.
 */
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Events;
using Unity.Collections;

public class NPCInteract : MonoBehaviour
{
    public enum NPCType
    {
        Trader = 0,
        ShipTrader = 1,
        QuestGiver = 2,
        LoreTeller = 3,
        MineralTrader = 4,
        Profession = 5
    }

    [Header("NPC Type")]
    public NPCType npcType = NPCType.Trader;
    
    [Header("Settings")]
    public float interactionRange = 3f;
    
    [Header("NPC Identity")]
    public string npcName = "NPC";
    public string welcomeMessage = "Welcome!";
    public string npcId = "npc_default";
    
    [Header("Interaction")]
    public bool interactable = true;
    /// <summary>
    /// Entity.Null means the player ghost is not known yet. It is cleared when the entity no longer
    /// exists or when CheckReconnect sees a new NetworkId.
    /// </summary>
    private Entity playerEntity;
    private World clientWorld;
    private bool playerInRange;
    /// <summary>
    /// Zero means no NetworkId has been seen yet, so the first connection is not treated as a
    /// reconnect.
    /// </summary>
    private int lastNetworkId;
    private float findPlayerTimer;

    [Header("Quest Settings")]
    public string questId;

    void Start()
    {
        FindClientWorld();
        if (string.IsNullOrEmpty(npcId))
        {
            // Only an empty id is rebuilt from the name. For example, npcName "Old Miner" gives
            // "npc_old_miner".
            npcId = "npc_" + npcName.ToLower().Replace(" ", "_");
        }
    }
    
    /// <summary>
    /// Start is the only caller, so if no client world exists at that moment, clientWorld stays
    /// null and Update does nothing for the life of this component. The fallback takes the first
    /// world whose name contains "Client" but not "Server".
    /// </summary>
    void FindClientWorld()
    {
        clientWorld = null;
        if (ClientServerBootstrap.ClientWorlds != null && ClientServerBootstrap.ClientWorlds.Count > 0)
        {
            clientWorld = ClientServerBootstrap.ClientWorlds[0];
            if (clientWorld != null)
                return;
        }

        foreach (var world in World.All)
        {
            if (!world.Name.Contains("Client") || world.Name.Contains("Server"))
                continue;
            clientWorld = world;
            return;
        }
    }
    
    void Update()
    {
        if (clientWorld == null)
            return;
        
        CheckReconnect();
        
        findPlayerTimer += Time.deltaTime;
        // A missing player forces a lookup every frame. Otherwise the lookup runs every 0.5 s, so
        // a replacement ghost is picked up within half a second.
        if (findPlayerTimer > 0.5f || playerEntity == Entity.Null)
        {
            findPlayerTimer = 0f;
            FindPlayerEntity();
        }
        
        if (playerEntity == Entity.Null)
            return;
        
        EntityManager em = clientWorld.EntityManager;
        if (!em.Exists(playerEntity))
        {
            playerEntity = Entity.Null;
            return;
        }
        
        if (!em.HasComponent<Unity.Transforms.LocalTransform>(playerEntity))
            return;
        
        var playerTransform = em.GetComponentData<Unity.Transforms.LocalTransform>(playerEntity);
        float distance = Vector3.Distance(transform.position, playerTransform.Position);
        
        bool wasInRange = playerInRange;
        // The previous value is kept so the prompt is shown or hidden only on a change of range,
        // not every frame.
        playerInRange = distance < interactionRange;
        
        if (playerInRange && !wasInRange)
        {
            if (interactable)
            {
                string promptText = GetInteractionPrompt();
                InteractionPrompt.Instance?.ShowPrompt(promptText);
            }
        }
        else if (!playerInRange && wasInRange)
        {
            InteractionPrompt.Instance?.HidePrompt();
            // Leaving range also closes whatever panel this NPC type opens, so a panel cannot stay
            // open once the player walks away.
            CloseUI();
        }
        
        Keyboard kb = Keyboard.current;
        // A non-interactable NPC still tracks range and closes panels when the player leaves, but
        // it never shows a prompt or responds to E.
        if (!interactable)
            return;

        if (playerInRange && kb != null && kb.eKey.wasPressedThisFrame)
        {
            OnInteract();
        }
    }

    /// <summary>
    /// A new query is created and disposed on every call. GetSingleton needs exactly one NetworkId
    /// entity, and the empty case returns early. A different non-zero id means a new connection, so
    /// the player entity cached from the old connection is dropped.
    /// </summary>
    void CheckReconnect()
    {
        if (clientWorld == null)
            return;
            
        EntityManager em = clientWorld.EntityManager;
        var networkIdQuery = em.CreateEntityQuery(typeof(NetworkId));
        
        if (networkIdQuery.IsEmptyIgnoreFilter)
        {
            networkIdQuery.Dispose();
            return;
        }
        
        int currentNetworkId = networkIdQuery.GetSingleton<NetworkId>().Value;
        networkIdQuery.Dispose();
        
        if (lastNetworkId != 0 && lastNetworkId != currentNetworkId)
        {
            playerEntity = Entity.Null;
        }
        
        lastNetworkId = currentNetworkId;
    }
    
    /// <summary>
    /// QuestGiver and Profession share the same wording. Trader and MineralTrader both use the
    /// trade prompt.
    /// </summary>
    string GetInteractionPrompt()
    {
        switch (npcType)
        {
            case NPCType.ShipTrader:
                return $"Press E to talk to Ship Trader {npcName}";
            case NPCType.QuestGiver:
                return $"Press E to speak with {npcName}";
            case NPCType.LoreTeller:
                return $"Press E to listen to {npcName}";
            case NPCType.Trader:
            case NPCType.MineralTrader:
                     return $"Press E to trade with {npcName}";
            case NPCType.Profession:
                return $"Press E to speak with {npcName}";
            default:
                     return $"Press E to interact with {npcName}";
        }
    }
    
    /// <summary>
    /// Looks at ghosts owned by this connection that have a LocalTransform. It prefers one that
    /// also has CharacterSelectionData or PlayerInventoryData, and falls back to the first owned
    /// ghost. If none is owned, playerEntity is left as it was. The temporary arrays and queries
    /// are disposed on every path after the early returns.
    /// </summary>
    void FindPlayerEntity()
    {
        if (clientWorld == null)
            return;
        
        EntityManager em = clientWorld.EntityManager;
        
        var networkIdQuery = em.CreateEntityQuery(typeof(NetworkId));
        
        if (networkIdQuery.IsEmptyIgnoreFilter)
        {
            networkIdQuery.Dispose();
            return;
        }
        
        int myNetworkId = networkIdQuery.GetSingleton<NetworkId>().Value;
        networkIdQuery.Dispose();
        
        // A NetworkId of 0 is treated as not yet assigned, so no ghost lookup is done.
        if (myNetworkId == 0)
            return;
        
        var ghostQuery = em.CreateEntityQuery(
            ComponentType.ReadOnly<GhostOwner>(),
            ComponentType.ReadOnly<Unity.Transforms.LocalTransform>()
        );
        
        var entities = ghostQuery.ToEntityArray(Unity.Collections.Allocator.Temp);
        var ghostOwners = ghostQuery.ToComponentDataArray<GhostOwner>(Unity.Collections.Allocator.Temp);
        
        Entity foundPlayerEntity = Entity.Null;
        
        for (int i = 0; i < entities.Length; i++)
        {
            bool matchOwner = ghostOwners[i].NetworkId == myNetworkId;
            if (!matchOwner)
                continue;

            if (em.HasComponent<CharacterSelectionData>(entities[i]) ||
                em.HasComponent<PlayerInventoryData>(entities[i]))
            {
                foundPlayerEntity = entities[i];
                break;
            }
        }
        
        if (foundPlayerEntity != Entity.Null)
        {
            if (playerEntity != foundPlayerEntity)
            {
                playerEntity = foundPlayerEntity;
            }
        }
        else
        {
            // Fallback: any ghost owned by this connection, used when no owned ghost carries
            // character or inventory data.
            for (int i = 0; i < entities.Length; i++)
            {
                if (ghostOwners[i].NetworkId == myNetworkId)
                {
                    foundPlayerEntity = entities[i];
                    playerEntity = foundPlayerEntity;
                    break;
                }
            }
        }
        
        entities.Dispose();
        ghostOwners.Dispose();
        ghostQuery.Dispose();
    }
    
    void OnInteract()
    {
        // Pressing E before the periodic lookup has succeeded tries one immediate lookup. Without
        // a player there is no interaction.
        if (playerEntity == Entity.Null)
        {
            FindPlayerEntity();
            if (playerEntity == Entity.Null)
            {
                return;
            }
        }

        TalkToNPC();
        
        OpenUI();
    }
    
    /// <summary>
    /// Creates a new entity with SendRpcCommandRequest, which NetCode uses to send the attached
    /// QuestEventRpc. The request includes the player entity and this NPC's id, with Amount 1.
    /// </summary>
    void TalkToNPC()
    {
        if (clientWorld == null)
            return;
        if (playerEntity == Entity.Null)
            return;

        EntityManager em = clientWorld.EntityManager;
        Entity e = em.CreateEntity();
        em.AddComponent<SendRpcCommandRequest>(e);
        em.AddComponentData(e, new QuestEventRpc
        {
            EventType = new FixedString64Bytes("TALK"),
            TargetId = new FixedString64Bytes(npcId),
            Amount = 1,
            PlayerEntity = playerEntity
        });
    }
    
    /// <summary>
    /// Opens the panel for npcType. Profession shows a yes/no panel, and YES claims Saplings. Quest
    /// and lore NPCs show a greeting when questId is blank. Otherwise they only send a status
    /// request to the server and do not open a window here. Every other type opens the trading
    /// panel.
    /// </summary>
    void OpenUI()
    {
        if (npcType == NPCType.ShipTrader)
        {
            ShipTradingUI shipUI = FindFirstObjectByType<ShipTradingUI>();
            if (shipUI != null)
            {
                shipUI.OpenPanel(npcName, welcomeMessage, this);
            }
        }
        else if (npcType == NPCType.Profession)
        {
            InteractionPanel.Instance?.Show(npcName, welcomeMessage, "YES", () =>
            {
                SendClaimItem(ItemType.Saplings);
                InteractionPanel.Instance?.Close();
            }, "NO", () =>
            {
                InteractionPanel.Instance?.Close();
            });
        }
        else if (npcType == NPCType.QuestGiver || npcType == NPCType.LoreTeller)
        {
            QuestWindowController questUI = FindFirstObjectByType<QuestWindowController>();
            if (questUI == null)
                return;

            if (string.IsNullOrWhiteSpace(questId))
            {
                questUI.ShowGreeting(this);
                return;
            }

            if (clientWorld == null)
            {
                Debug.LogWarning("[NPCInteract] Client world not available.");
                return;
            }

            EntityManager em = clientWorld.EntityManager;
            Entity e = em.CreateEntity();
            em.AddComponent<SendRpcCommandRequest>(e);
            em.AddComponentData(e, new QuestNpcStatusRequestRpc
            {
                NPCId = new FixedString64Bytes(npcId),
                QuestId = new FixedString64Bytes(questId)
            });

            Debug.Log($"[NPCInteract] Requested quest status: {questId}");
        }
        else
        {
            TradingUI tradingUI = FindFirstObjectByType<TradingUI>();
            if (tradingUI != null)
            {
                tradingUI.OpenPanel(npcName, welcomeMessage, this);
            }
        }
    }
    
    /// <summary>
    /// Ship and trading panels are closed only if their panel object is active. The quest window is
    /// closed whenever it is found, and the profession panel is always closed.
    /// </summary>
    void CloseUI()
    {
        if (npcType == NPCType.ShipTrader)
        {
            ShipTradingUI shipUI = FindFirstObjectByType<ShipTradingUI>();
            if (shipUI != null && shipUI.shipTradingPanel != null && shipUI.shipTradingPanel.activeSelf)
            {
                shipUI.ClosePanel();
            }
        }
        else if (npcType == NPCType.QuestGiver || npcType == NPCType.LoreTeller)
        {
            QuestWindowController questUI = FindFirstObjectByType<QuestWindowController>();
             if (questUI != null)
             {
                 questUI.CloseWindow();
             }
        }
        else if (npcType == NPCType.Profession)
        {
            InteractionPanel.Instance?.Close();
        }
        else
        {
            TradingUI tradingUI = FindFirstObjectByType<TradingUI>();
            if (tradingUI != null && tradingUI.tradingPanel != null && tradingUI.tradingPanel.activeSelf)
            {
                tradingUI.ClosePanel();
            }
        }
    }
    
    /// <summary>
    /// Used by the panels that receive this component. It tries one lookup when nothing is cached,
    /// but can still return Entity.Null, so callers must check for it.
    /// </summary>
    public Entity GetPlayerEntity()
    {
        if (playerEntity == Entity.Null)
        {
            FindPlayerEntity();
        }
        return playerEntity;
    }

    /// <summary>
    /// Unlike TalkToNPC, this needs no player entity; the RPC carries only the item type.
    /// </summary>
    void SendClaimItem(ItemType itemType)
    {
        if (clientWorld == null)
            return;

        EntityManager em = clientWorld.EntityManager;
        Entity e = em.CreateEntity();
        em.AddComponentData(e, new ClaimItemRpc
        {
            ItemType = itemType
        });
        em.AddComponent<SendRpcCommandRequest>(e);
    }
}
