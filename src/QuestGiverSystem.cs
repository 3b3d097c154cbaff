/*
 * Runs only in the server simulation world. The first time a character name shows up on a
 * selection entity with no connection component, it restores that character's level, XP and quests
 * from the save system. It then grants the welcome quest if the save has no record of it and sends
 * an initial sync RPC to the player's client. Structural changes are queued in the
 * end-of-simulation command buffer, so new quest and RPC entities only exist after playback.
 * Values on the player entity, such as quest counts and HUD fields, are written through
 * EntityManager straight away. TryGrantQuest is the public grant path, and it plays back its own
 * buffer at once.
 */
using Unity.Entities;
using Unity.NetCode;
using Unity.Collections;
using UnityEngine;
using System.Collections.Generic;

[UpdateAfter(typeof(SpawnSystem))]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial class QuestGiverSystem : SystemBase
{
    /// <summary>
    /// Buffers from this system play back at the end of the simulation group, so anything queued in
    /// them is invisible to queries until then.
    /// </summary>
    private EntityCommandBufferSystem _ecbSystem;
    /// <summary>
    /// Keyed by character name, not by entity, so two entities that share a name are initialized
    /// once. A name is dropped once no selection entity carries it.
    /// </summary>
    private HashSet<string> _initialized = new();
    /// <summary>
    /// Supplies saved level, XP and quest entries, both on join and in TryGrantQuest.
    /// </summary>
    private QuestSaveSystem _saveSystem;

    protected override void OnCreate()
    {
        _ecbSystem = World.GetOrCreateSystemManaged<EndSimulationEntityCommandBufferSystem>();
        _saveSystem = World.GetOrCreateSystemManaged<QuestSaveSystem>();
        Debug.Log($"[QuestGiver] ✅ System created on {World.Name}");
    }

    protected override void OnUpdate()
    {
        // One buffer per update, shared by every helper called during this pass.
        EntityCommandBuffer ecb = _ecbSystem.CreateCommandBuffer();

        // Detect new players
        foreach (var (selection, entity) in SystemAPI.Query<RefRO<CharacterSelectionData>>().WithNone<NetworkStreamConnection>().WithEntityAccess())
        {
            // The name is the key for _initialized, for the save lookup and for quest ownership.
            string playerName = selection.ValueRO.CharacterName.ToString();
            
            if (!_initialized.Contains(playerName))
            {
                Debug.Log($"[QuestGiver] 🆕 New player detected: {playerName}");
                
                // Ensure QuestLog exists
                if (!EntityManager.HasComponent<QuestLog>(entity))
                {
                    // Queued, so it only takes effect at playback. Until then, the
                    // HasComponent<QuestLog> checks below, in GrantQuest and in RestoreQuest still
                    // see no log on this entity.
                    ecb.AddComponent(entity, new QuestLog { ActiveQuestCount = 0, CompletedQuestCount = 0 });
                    ecb.AddBuffer<CompletedQuest>(entity);
                }
                
                // === CLEAN EXISTING QUESTS AND RELOAD FROM SAVE ===
                var savedData = _saveSystem.LoadQuestsForCharacter(playerName);
                
                // 🚨 CRITICAL: Restore player level, XP, and stats from save
                if (EntityManager.HasComponent<PlayerLevel>(entity))
{
    var playerLevel = EntityManager.GetComponentData<PlayerLevel>(entity);
    // A saved level of 0 means the save holds no progress, so the entity keeps its current level
    // and XP.
    if (savedData.PlayerLevel > 0)
    {
        playerLevel.CurrentLevel = savedData.PlayerLevel;
        playerLevel.CurrentXP = savedData.PlayerCurrentXP;
        // Example: a saved level of 3 sets the threshold to the XP required for level 4.
        playerLevel.XPRequiredForNextLevel = LevelDefinitions.GetXPRequiredForLevel(savedData.PlayerLevel + 1);
        EntityManager.SetComponentData(entity, playerLevel);  // ← ACTUALLY SAVE IT
    }
}

                // Restore PlayerExperience component
                if (EntityManager.HasComponent<PlayerExperience>(entity) && savedData.PlayerTotalXP > 0)
                {
                    // Overwritten only when the saved total is positive, so a saved 0 leaves the
                    // entity's current total as it is.
                    var exp = EntityManager.GetComponentData<PlayerExperience>(entity);
                    exp.TotalXP = savedData.PlayerTotalXP;
                    EntityManager.SetComponentData(entity, exp);
                }
                
                // Restore CharacterSelectionData HUD values
                if (EntityManager.HasComponent<CharacterSelectionData>(entity))
                {
                    var selectionData = EntityManager.GetComponentData<CharacterSelectionData>(entity);
                    // Falls back to level 1 when the save has none. The XP fields are copied as
                    // they are, zeros included.
                    selectionData.PlayerLevel = savedData.PlayerLevel > 0 ? savedData.PlayerLevel : 1;
                    selectionData.PlayerCurrentXP = savedData.PlayerCurrentXP;
                    selectionData.PlayerTotalXP = savedData.PlayerTotalXP;
                    EntityManager.SetComponentData(entity, selectionData);
                }
                
                // Destroy any existing quests for this player
                foreach (var (questData, questEntity) in SystemAPI.Query<RefRO<Quest>>().WithEntityAccess())
                {
                    // Ownership is matched by name. The destroy is queued, so these entities still
                    // match later queries in this pass.
                    if (questData.ValueRO.OwnerCharacterName.ToString() == playerName)
                    {
                        ecb.DestroyEntity(questEntity);
                    }
                }
                
                // Rebuild completed quests list (DEDUPLICATED)
                var seenQuestIds = new HashSet<string>();
                
                // Clear existing completed quests buffer
                if (EntityManager.HasBuffer<CompletedQuest>(entity))
                {
                    // This buffer is fetched directly, so the clear and the adds happen now. In
                    // the else branch the buffer comes from ecb and is filled only at playback.
                    var completedBuffer = EntityManager.GetBuffer<CompletedQuest>(entity);
                    completedBuffer.Clear();
                    
                    foreach (var saved in savedData.CompletedQuests)
                    {
                        // The first entry per id is kept. For example, ids a, b, a give two
                        // entries, and a keeps its first timestamp.
                        if (!seenQuestIds.Contains(saved.QuestId))
                        {
                            seenQuestIds.Add(saved.QuestId);
                            completedBuffer.Add(new CompletedQuest
                            {
                                QuestId = new FixedString64Bytes(saved.QuestId),
                                CompletedTimestamp = saved.CompletedTimestamp
                            });
                        }
                    }
                }
                else
                {
                    // The buffer returned by ecb is written into the command, so entries added
                    // here land on the entity at playback.
                    var completedBuffer = ecb.AddBuffer<CompletedQuest>(entity);
                    foreach (var saved in savedData.CompletedQuests)
                    {
                        if (!seenQuestIds.Contains(saved.QuestId))
                        {
                            seenQuestIds.Add(saved.QuestId);
                            completedBuffer.Add(new CompletedQuest
                            {
                                QuestId = new FixedString64Bytes(saved.QuestId),
                                CompletedTimestamp = saved.CompletedTimestamp
                            });
                        }
                    }
                }
                
                // Update QuestLog counts
                if (EntityManager.HasComponent<QuestLog>(entity))
                {
                    var log = EntityManager.GetComponentData<QuestLog>(entity);
                    log.ActiveQuestCount = 0;
                    // At this point the set holds only completed ids, so this is the number of
                    // distinct completed quests.
                    log.CompletedQuestCount = seenQuestIds.Count;
                    // Written at once, so the quests restored and granted below count on from it.
                    EntityManager.SetComponentData(entity, log);
                }
                
                // Restore active quests (skip duplicates)
                foreach (var saved in savedData.ActiveQuests)
                {
                    // A quest saved both as completed and as active is restored only as completed,
                    // so completion takes precedence. A restored quest is not granted again below.
                    if (seenQuestIds.Add(saved.QuestId))
                    {
                        // Queues the quest entity. It also sends that quest's own sync RPC and
                        // bumps the active count if the log already exists.
                        RestoreQuest(ecb, entity, playerName, saved);
                    }
                }
                
                // === GRANT WELCOME ONLY FOR TRULY NEW PLAYERS ===
                if (!seenQuestIds.Contains("welcome_to_havenreach"))
                {
                    // Quests restored or granted in this pass are still commands, so this scan
                    // only sees entities that existed before the frame, including ones just queued
                    // for destruction.
                    bool hasWelcomeActive = false;
                    foreach (var (q, qEntity) in SystemAPI.Query<RefRO<Quest>>().WithEntityAccess())
                    {
                        if (q.ValueRO.OwnerCharacterName.ToString() == playerName &&
                            q.ValueRO.QuestId.ToString() == "welcome_to_havenreach" &&
                            q.ValueRO.State == QuestState.Active)
                        {
                            hasWelcomeActive = true;
                            break;
                        }
                    }
                    
                    if (!hasWelcomeActive)
                    {
                        // Reached only when the welcome id is neither saved as completed or active
                        // nor found active on an existing entity.
                        GrantQuest(ecb, entity, playerName, "welcome_to_havenreach");
                    }
                }
                
                // === UPDATE DATA BEFORE SYNCRPC ===
                // Ensure PlayerQuestData component is fully updated BEFORE we send SyncRpc
                UpdatePlayerQuestData(ecb, entity, playerName);
                
                // === MARK PLAYER AS READY ===
ecb.AddComponent(entity, new QuestDataLoaded());
                
// === SEND QUEST SYNCRPC (Client reads from this) ===
SendQuestSyncRpc(ecb, entity, playerName);
                
                // Recorded only after every step above. Later updates skip this name until the
                // cleanup below removes it.
                _initialized.Add(playerName);
                Debug.Log($"[QuestGiver] ✅ Player {playerName} initialized");
            }
        }

        // Cleanup leavers
        HashSet<string> activeNames = new();
        // Unlike the detection query, this one also includes entities that carry a connection
        // component.
        foreach (var (selection, _) in SystemAPI.Query<RefRO<CharacterSelectionData>>().WithEntityAccess())
            activeNames.Add(selection.ValueRO.CharacterName.ToString());
        
        // A name with no selection entity left is removed, so if it appears again it is
        // initialized again.
        _initialized.RemoveWhere(name => !activeNames.Contains(name));
        // Makes buffer playback wait on this system's scheduled dependency.
        _ecbSystem.AddJobHandleForProducer(Dependency);
    }

    // Mirrors the saved active quest into the HUD fields, as GrantQuest does for a granted quest.
    // Restored quest entities are still pending in ecb, so the save is read again.
    private void UpdatePlayerQuestData(EntityCommandBuffer ecb, Entity playerEntity, string playerName)
    {
        var savedData = _saveSystem.LoadQuestsForCharacter(playerName);
        // Completed ids override active entries here too, matching the precedence used in
        // OnUpdate.
        var completedIds = new HashSet<string>();
        foreach (var saved in savedData.CompletedQuests)
            completedIds.Add(saved.QuestId);

        // With no saved active quest, the fields keep what GrantQuest wrote. Otherwise the last
        // one wins, as with successive grants.
        var selectionData = EntityManager.GetComponentData<CharacterSelectionData>(playerEntity);
        foreach (var saved in savedData.ActiveQuests)
        {
            // An entry is skipped when its state is not Active, when its id is completed, or when
            // no definition exists for it.
            if ((QuestState)saved.State != QuestState.Active || completedIds.Contains(saved.QuestId) ||
                !QuestDefinitions.TryGet(new FixedString64Bytes(saved.QuestId), out var definition))
                continue;
            selectionData.ActiveQuestId = new FixedString128Bytes(definition.QuestId);
            selectionData.ActiveQuestName = new FixedString128Bytes(definition.QuestName);
            // Progress comes from the first saved objective, the description from the definition's
            // first objective; each falls back to zero or an empty string when its list is empty.
            selectionData.ActiveQuestObjectiveCurrent = saved.Objectives.Length > 0 ? saved.Objectives[0].CurrentAmount : 0;
            selectionData.ActiveQuestObjectiveRequired = saved.Objectives.Length > 0 ? saved.Objectives[0].RequiredAmount : 0;
            selectionData.ActiveQuestObjectiveDesc = definition.Objectives.Length > 0
                ? new FixedString128Bytes(definition.Objectives[0].Description)
                : new FixedString128Bytes("");
        }
        EntityManager.SetComponentData(playerEntity, selectionData);
    }
    
    // Sends initial quest data to the connecting client
    private void SendQuestSyncRpc(EntityCommandBuffer ecb, Entity playerEntity, string playerName)
    {
        // Reads the HUD fields UpdatePlayerQuestData just wrote; their active quest id is the key
        // for the match below.
        var selectionData = EntityManager.GetComponentData<CharacterSelectionData>(playerEntity);
        
        var connectionEntity = FindConnectionForPlayer(playerEntity);
        // Without a connection nothing is sent. Grants and restores in SendQuestSync only log a
        // warning in the same case.
        if (connectionEntity == Entity.Null)
        {
            Debug.LogWarning($"[QuestGiver] No connection found for player {playerName}");
            return;
        }

        // Find the player's ACTIVE quest for this sync
        Entity activeQuestEntity = Entity.Null;
        Quest activeQuest = default;
        
        // Quests created earlier in this pass exist only as queued commands, so this lookup sees
        // quest entities that already existed before the frame. GrantQuest and RestoreQuest send
        // their own QuestSyncRpc for the quests they create.
        using var anyQuestQuery = EntityManager.CreateEntityQuery(
            ComponentType.ReadOnly<Quest>(),
            ComponentType.ReadOnly<AssignedToPlayer>());
        
        // A temp allocation, disposed by the using declaration when the method returns.
        using var questEntities = anyQuestQuery.ToEntityArray(Allocator.Temp);
        foreach (var entity in questEntities)
        {
            var assignment = EntityManager.GetComponentData<AssignedToPlayer>(entity);
            // Quests are matched here by player entity reference, while OnUpdate matches ownership
            // by name.
            if (assignment.PlayerEntity != playerEntity)
                continue;
                
            var quest = EntityManager.GetComponentData<Quest>(entity);
            // A match needs both Active state and the HUD's active id; the first match ends the
            // search.
            if (quest.State == QuestState.Active && quest.QuestId.ToString() == selectionData.ActiveQuestId.ToString())
            {
                activeQuestEntity = entity;
                activeQuest = quest;
                break;
            }
        }
        
        if (activeQuestEntity == Entity.Null)
        {
            Debug.LogWarning($"[QuestGiver] No active quest found for initial sync: {playerName}");
            return;
        }

        // Queued. NetCode sends the RPC to TargetConnection once the request entity exists after
        // playback.
        var rpcEntity = ecb.CreateEntity();
        ecb.AddComponent(rpcEntity, new SendRpcCommandRequest { TargetConnection = connectionEntity });
        // Description and rewards come from the quest entity, everything else from the player's
        // HUD fields.
        ecb.AddComponent(rpcEntity, new QuestSyncRpc
        {
            PlayerName = new FixedString64Bytes(playerName),
            ActiveQuestId = selectionData.ActiveQuestId,
            ActiveQuestName = selectionData.ActiveQuestName,
            QuestDescription = activeQuest.Description,
            ActiveQuestObjectiveCurrent = selectionData.ActiveQuestObjectiveCurrent,
            ActiveQuestObjectiveRequired = selectionData.ActiveQuestObjectiveRequired,
            ActiveQuestObjectiveDesc = selectionData.ActiveQuestObjectiveDesc,
            PlayerLevel = selectionData.PlayerLevel,
            PlayerCurrentXP = selectionData.PlayerCurrentXP,
            PlayerTotalXP = selectionData.PlayerTotalXP,
            RewardXP = activeQuest.RewardXP,
            RewardCredits = activeQuest.RewardCredits
        });
        
        Debug.Log($"[QuestGiver] Initial sync: {activeQuest.QuestId} | " +
                  $"XP: {activeQuest.RewardXP} | Credits: {activeQuest.RewardCredits}");
    }
    
    /// <summary>
    /// Refuses a quest the save lists as completed, or that an existing entity already holds as
    /// Active for this name. Otherwise it returns true once both checks pass, even when GrantQuest
    /// finds no definition and creates nothing.
    /// </summary>
    public bool TryGrantQuest(Entity playerEntity, string questId)
    {
        var selectionData = EntityManager.GetComponentData<CharacterSelectionData>(playerEntity);
        string playerName = selectionData.CharacterName.ToString();
        
        // Completion is checked against the save, not the CompletedQuest buffer on the entity.
        var savedData = _saveSystem.LoadQuestsForCharacter(playerName);
        foreach (var saved in savedData.CompletedQuests)
        {
            if (saved.QuestId == questId)
            {
                Debug.Log($"[QuestGiver] ❌ Quest {questId} already completed - CANNOT GRANT");
                return false;
            }
        }
        
        foreach (var (questData, questEntity) in SystemAPI.Query<RefRO<Quest>>().WithEntityAccess())
        {
            if (questData.ValueRO.OwnerCharacterName.ToString() == playerName &&
                questData.ValueRO.QuestId.ToString() == questId &&
                questData.ValueRO.State == QuestState.Active)
            {
                Debug.Log($"[QuestGiver] ❌ Quest {questId} already active - CANNOT GRANT");
                return false;
            }
        }
        
        // A private temp buffer played back at once, so the quest entity and its RPC entity exist
        // when this returns; disposing it frees the temp allocation.
        var ecb = new EntityCommandBuffer(Allocator.Temp);
        GrantQuest(ecb, playerEntity, playerName, questId);
        ecb.Playback(EntityManager);
        ecb.Dispose();
        return true;
    }

    private void GrantQuest(EntityCommandBuffer ecb, Entity playerEntity, string playerName, string questId)
    {
        // An unknown id creates nothing and leaves the counts and HUD fields untouched.
        if (!QuestDefinitions.TryGet(new FixedString64Bytes(questId), out var definition))
            return;

        var questEntity = ecb.CreateEntity();
        
        ecb.AddComponent(questEntity, new Quest
        {
            QuestId = new FixedString64Bytes(definition.QuestId),
            OwnerCharacterName = new FixedString64Bytes(playerName),
            QuestName = new FixedString128Bytes(definition.QuestName),
            Description = new FixedString128Bytes(definition.Description),
            State = QuestState.Active,
            RewardXP = definition.RewardXP,
            RewardCredits = definition.RewardCredits
        });

        // Objectives are copied in definition order; CurrentAmount and IsComplete keep their
        // defaults.
        var objectivesBuffer = ecb.AddBuffer<QuestObjective>(questEntity);
        foreach (var objDef in definition.Objectives)
        {
            objectivesBuffer.Add(new QuestObjective
            {
                EventType = new FixedString32Bytes(objDef.EventType),
                TargetId = new FixedString64Bytes(objDef.TargetId),
                ObjectiveId = new FixedString64Bytes(objDef.ObjectiveId),
                Description = new FixedString128Bytes(objDef.Description),
                RequiredAmount = objDef.RequiredAmount
            });
        }

        // Links the quest to the player entity; SendQuestSyncRpc finds a player's quests through
        // this link.
        ecb.AddComponent(questEntity, new AssignedToPlayer { PlayerEntity = playerEntity });
        // RestoreQuest adds no such flag to the quests it rebuilds.
        ecb.AddComponent<NeedsSave>(questEntity);  // Flag for save system

        // Written directly, so several grants in one pass accumulate. It is skipped while the log
        // is still only queued.
        if (EntityManager.HasComponent<QuestLog>(playerEntity))
        {
            var log = EntityManager.GetComponentData<QuestLog>(playerEntity);
            log.ActiveQuestCount++;
            EntityManager.SetComponentData(playerEntity, log);
        }

        var selectionData = EntityManager.GetComponentData<CharacterSelectionData>(playerEntity);
// The HUD now points at the newest granted quest, with progress reset to 0 and the required amount
// taken from its first objective.
selectionData.ActiveQuestId = new FixedString128Bytes(definition.QuestId);
selectionData.ActiveQuestName = new FixedString128Bytes(definition.QuestName);
selectionData.ActiveQuestObjectiveCurrent = 0;
selectionData.ActiveQuestObjectiveRequired = definition.Objectives.Length > 0 
    ? definition.Objectives[0].RequiredAmount : 0;
selectionData.ActiveQuestObjectiveDesc = definition.Objectives.Length > 0 
    ? new FixedString128Bytes(definition.Objectives[0].Description) 
    : new FixedString128Bytes("");
EntityManager.SetComponentData(playerEntity, selectionData);
        
        // A newly granted quest always syncs with progress 0.
        SendQuestSync(ecb, playerEntity, playerName, definition, 0);
        
        Debug.Log($"[QuestGiver] ✅ Granted quest {definition.QuestName} to {playerName}");
    }
    
    // Sends a granted or restored quest, with its progress, to the player's client.
    private void SendQuestSync(EntityCommandBuffer ecb, Entity playerEntity, string playerName, QuestDefinition definition, int current)
    {
        // Send QuestSyncRpc with XP/credits for toast
        var connectionEntity = FindConnectionForPlayer(playerEntity);
        // The connection is looked up per call, so each grant or restore pays for a scan of all
        // connections.
        if (connectionEntity != Entity.Null)
        {
            // Queued, so it is sent after playback with the rest of this buffer.
            var rpcEntity = ecb.CreateEntity();
ecb.AddComponent(rpcEntity, new SendRpcCommandRequest { TargetConnection = connectionEntity });
ecb.AddComponent(rpcEntity, new QuestSyncRpc
            {
                PlayerName = new FixedString64Bytes(playerName),
                ActiveQuestId = new FixedString128Bytes(definition.QuestId),
                ActiveQuestName = new FixedString128Bytes(definition.QuestName),
                QuestDescription = new FixedString128Bytes(definition.Description),
                ActiveQuestObjectiveCurrent = current,
                ActiveQuestObjectiveRequired = definition.Objectives.Length > 0 
                    ? definition.Objectives[0].RequiredAmount : 0,
                ActiveQuestObjectiveDesc = definition.Objectives.Length > 0 
                    ? new FixedString128Bytes(definition.Objectives[0].Description) 
                    : new FixedString128Bytes(""),
                RewardXP = definition.RewardXP,
                RewardCredits = definition.RewardCredits
            });
        }
        else
        {
            Debug.LogWarning($"[QuestGiver] Cannot sync granted quest: no connection for {playerName}");
        }
    }
    
    // Restore quest from save - reads description from definition and objective descriptions from definition
    private void RestoreQuest(EntityCommandBuffer ecb, Entity playerEntity, string playerName, QuestEntrySave saved)
    {
        // A saved id with no definition is dropped, and nothing is created or sent for it.
        if (!QuestDefinitions.TryGet(new FixedString64Bytes(saved.QuestId), out var definition))
            return;

        var questEntity = ecb.CreateEntity();
        
        // Read description from definition, reward amounts from save
        ecb.AddComponent(questEntity, new Quest
        {
            QuestId = new FixedString64Bytes(definition.QuestId),
            OwnerCharacterName = new FixedString64Bytes(playerName),
            QuestName = new FixedString128Bytes(definition.QuestName),
            Description = new FixedString128Bytes(definition.Description),
            State = (QuestState)saved.State,
            RewardXP = saved.RewardXP,
            RewardCredits = saved.RewardCredits
        });

        var objectivesBuffer = ecb.AddBuffer<QuestObjective>(questEntity);
        // The save controls how many objectives exist and their progress. Descriptions, event types
        // and targets are matched to definition objectives by index, and an index past the
        // definition's list gets empty ones.
        for (int i = 0; i < saved.Objectives.Length; i++)
        {
            var saveObj = saved.Objectives[i];
            // Example: a save with three objectives against a definition with two gives the third
            // objective empty text fields, but it keeps its saved id and amounts.
            var objDefinition = new ObjectiveDefinition { Description = "", EventType = "", TargetId = "" };
            // Unlike GrantQuest, this guards against a definition whose objective list is null.
            if (definition.Objectives != null && i < definition.Objectives.Length)
            {
                objDefinition = definition.Objectives[i];
            }
            objectivesBuffer.Add(new QuestObjective
            {
                ObjectiveId = new FixedString64Bytes(saveObj.ObjectiveId),
                Description = new FixedString128Bytes(objDefinition.Description),
                EventType = new FixedString32Bytes(objDefinition.EventType),
                TargetId = new FixedString64Bytes(objDefinition.TargetId),
                CurrentAmount = saveObj.CurrentAmount,
                RequiredAmount = saveObj.RequiredAmount,
                IsComplete = saveObj.IsComplete
            });
        }

        // Same link as in GrantQuest, so restored quests are found by SendQuestSyncRpc after
        // playback.
        ecb.AddComponent(questEntity, new AssignedToPlayer { PlayerEntity = playerEntity });
        
        // The same direct count update as in GrantQuest; it is skipped while the log is only
        // queued.
        if (EntityManager.HasComponent<QuestLog>(playerEntity))
        {
            var log = EntityManager.GetComponentData<QuestLog>(playerEntity);
            log.ActiveQuestCount++;
            EntityManager.SetComponentData(playerEntity, log);
        }
        // Current progress comes from the first saved objective, while SendQuestSync takes the
        // required amount from the definition.
        SendQuestSync(ecb, playerEntity, playerName, definition, saved.Objectives.Length > 0 ? saved.Objectives[0].CurrentAmount : 0);
    }
    
    /// <summary>
    /// Scans connection entities for the one whose command target is this player, returning the
    /// first match or Entity.Null.
    /// </summary>
    private Entity FindConnectionForPlayer(Entity playerEntity)
    {
        foreach (var (target, conn) in SystemAPI.Query<RefRO<CommandTarget>>()
            .WithAll<NetworkStreamConnection>()
            .WithEntityAccess())
        {
            if (target.ValueRO.targetEntity == playerEntity)
                return conn;
        }
        return Entity.Null;
    }
}
