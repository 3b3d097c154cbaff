/*
 * Saves each server character's quest progress, level and experience to one pretty-printed JSON
 * file per character in a Quests folder under the persistent data path, and reads those files
 * back. On each update, quest entities flagged NeedsSave are matched to their player by owner
 * name, while entities flagged NeedsQuestSave are saved directly. Both flags are removed through a
 * command buffer that is played back after both loops. A save collects completed quests from the
 * player's CompletedQuest buffer and unfinished Quest entities whose owner name matches. If
 * PlayerDatabaseSystem reports the account as deleting, writes are blocked and loads return
 * defaults.
 */
using Unity.Entities;
using Unity.Collections;
using Unity.Mathematics;
using UnityEngine;
using System.IO;
using System.Collections.Generic;

[UpdateAfter(typeof(LevelSystem))]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial class QuestSaveSystem : SystemBase
{
    /// <summary>
    /// Set once in OnCreate, so every path built later depends on OnCreate having run first.
    /// </summary>
    private string savePath;
    protected override void OnCreate()
    {
        savePath = Path.Combine(Application.persistentDataPath, "Quests/");
        if (!Directory.Exists(savePath))
        {
            // Creating the folder up front lets File.WriteAllText succeed for a character's first
            // save.
            Directory.CreateDirectory(savePath);
        }
    }

    protected override void OnUpdate()
    {
        // Removing a flag is a structural change and can't happen while a SystemAPI.Query is being
        // iterated, so the removals are recorded here and applied after both loops.
        var ecb = new EntityCommandBuffer(Allocator.Temp);

        // Save triggered by completion
        foreach (var (quest, entity) in
                 SystemAPI.Query<RefRO<Quest>>()
                     .WithAll<NeedsSave>()
                     .WithEntityAccess())
        {
            // The owner is matched by name string, and the first character with that name is taken
            // as the player (its connection carries the same CharacterSelectionData).
            string characterName = quest.ValueRO.OwnerCharacterName.ToString();
            // If no entity matches, the NeedsSave flag is still removed below, so that save
            // request is dropped rather than retried on the next update.
            Entity playerEntity = Entity.Null;
            foreach (var (csd, e) in
                     SystemAPI.Query<RefRO<CharacterSelectionData>>()
                         .WithNone<Unity.NetCode.NetworkStreamConnection>()
                         .WithEntityAccess())
            {
                // This is an exact, case-sensitive string match, and the break keeps the first
                // match in query order.
                if (csd.ValueRO.CharacterName.ToString() == characterName)
                {
                    playerEntity = e;
                    break;
                }
            }
            // When several flagged quests share one owner, the full save runs once per quest and
            // rewrites the same file each time.
            if (playerEntity != Entity.Null)
                SaveQuestsForCharacter(playerEntity);
            ecb.RemoveComponent<NeedsSave>(entity);
        }

        // Save triggered by SaveAllPlayersSystem
        foreach (var (_, saveEntity) in
                 SystemAPI.Query<RefRO<NeedsQuestSave>>()
                     .WithEntityAccess())
        {
            // The flagged entity is passed as-is, and the save returns early if it lacks
            // CharacterSelectionData. The flag is removed whether or not anything was written.
            SaveQuestsForCharacter(saveEntity);
            ecb.RemoveComponent<NeedsQuestSave>(saveEntity);
        }

        // Playback comes after both loops, so each flag is removed only after its save has run.
        // Dispose releases the Temp allocation.
        ecb.Playback(EntityManager);
        ecb.Dispose();
    }

    /// <summary>
    /// Builds a full snapshot and overwrites the character's file. It is public, so callers can
    /// force a save outside OnUpdate.
    /// </summary>
    public void SaveQuestsForCharacter(Entity playerEntity)
    {
        if (!EntityManager.HasComponent<CharacterSelectionData>(playerEntity))
            return;

        var charData = EntityManager.GetComponentData<CharacterSelectionData>(playerEntity);
        
        // Check if account is being deleted - if so, stop saving entirely
        var dbSystem = World.GetExistingSystemManaged<PlayerDatabaseSystem>();
        // When PlayerDatabaseSystem isn't in this world, dbSystem is null and the deletion check
        // is skipped.
        if (dbSystem != null && dbSystem.IsAccountDeleting(charData.AccountId))
        {
            return; // Skip save - account is gone
        }

        string characterName = charData.CharacterName.ToString();

        // ── Player Level ──
        int currentLevel = 1;
        // The values 1, 0 and 0 are written when PlayerLevel or PlayerExperience is missing. They
        // are the same defaults LoadQuestsForCharacter returns for a missing file.
        int currentXP = 0;
        int totalXP = 0;

        if (EntityManager.HasComponent<PlayerLevel>(playerEntity))
        {
            var levelData = EntityManager.GetComponentData<PlayerLevel>(playerEntity);
            currentLevel = levelData.CurrentLevel;
            currentXP = levelData.CurrentXP;
        }

        if (EntityManager.HasComponent<PlayerExperience>(playerEntity))
        {
            var expData = EntityManager.GetComponentData<PlayerExperience>(playerEntity);
            totalXP = expData.TotalXP;
        }

        List<QuestEntrySave> activeQuests = new();
        List<CompletedQuestSave> completedQuests = new();

        // Completed quests
        if (EntityManager.HasBuffer<CompletedQuest>(playerEntity))
        {
            var completedBuffer = EntityManager.GetBuffer<CompletedQuest>(playerEntity);
            // Completed entries are copied in buffer order with their stored timestamps.
            for (int i = 0; i < completedBuffer.Length; i++)
            {
                var cq = completedBuffer[i];
                completedQuests.Add(new CompletedQuestSave
                {
                    QuestId = cq.QuestId.ToString(),
                    CompletedTimestamp = cq.CompletedTimestamp
                });
            }
        }

        // Scans every Quest entity in the world, because a quest is linked to a player only
        // through OwnerCharacterName.
        foreach (var (questComp, questEntity) in
                 SystemAPI.Query<RefRO<Quest>>()
                     .WithEntityAccess())
        {
            // Skip quests owned by other characters
            if (questComp.ValueRO.OwnerCharacterName.ToString() != characterName)
                continue;

            // Skip completed quests — they're saved via CompletedQuest buffer
            if (questComp.ValueRO.State == QuestState.Completed)
                continue;

            var objectives = new List<ObjectiveSave>();
            if (EntityManager.HasBuffer<QuestObjective>(questEntity))
            {
                var objBuffer = EntityManager.GetBuffer<QuestObjective>(questEntity);
                foreach (var obj in objBuffer)
                {
                    objectives.Add(new ObjectiveSave
                    {
                        ObjectiveId = obj.ObjectiveId.ToString(),
                        CurrentAmount = obj.CurrentAmount,
                        RequiredAmount = obj.RequiredAmount,
                        IsComplete = obj.IsComplete
                    });
                }
            }

            // State is cast to byte for JSON, so readers must cast it back to QuestState. A value
            // of Completed never reaches this point.
            activeQuests.Add(new QuestEntrySave
            {
                QuestId = questComp.ValueRO.QuestId.ToString(),
                QuestName = questComp.ValueRO.QuestName.ToString(),
                Description = questComp.ValueRO.Description.ToString(),
                RewardXP = questComp.ValueRO.RewardXP,
                RewardCredits = questComp.ValueRO.RewardCredits,
                State = (byte)questComp.ValueRO.State,
                Objectives = objectives.ToArray()
            });
        }

        QuestSaveData saveData = new()
        {
            CharacterName = characterName,
            ActiveQuests = activeQuests.ToArray(),
            CompletedQuests = completedQuests.ToArray(),
            PlayerLevel = currentLevel,
            PlayerCurrentXP = currentXP,
            PlayerTotalXP = totalXP
        };

        // A null path means the name would resolve somewhere other than directly inside the Quests
        // folder.
        string path = GetQuestFilePath(characterName);
        if (path == null)
        {
            Debug.LogError($"[QuestSave] Invalid character name for save");
            return;
        }
        string json = JsonUtility.ToJson(saveData, true);
        
        // Double-check before writing to file (race condition protection)
        if (dbSystem != null && dbSystem.IsAccountDeleting(charData.AccountId))
        {
            // The deleting flag is checked a second time after the snapshot is built, just before
            // the write, in case it changed in the meantime.
            Debug.LogWarning($"[QuestSave] Save blocked for deleting account: {charData.AccountId}");
            return;
        }
        
        // The write replaces the whole file. IO exceptions are not caught here and propagate to
        // the caller, including OnUpdate.
        File.WriteAllText(path, json);
    }

    /// <summary>
    /// Default data (level 1, empty arrays) is returned in three cases: the owning account is
    /// deleting, the path is invalid, or no file exists.
    /// </summary>
    public QuestSaveData LoadQuestsForCharacter(string characterName)
    {
        // Check if account is being deleted - return empty data instead
        var dbSystem = World.GetExistingSystemManaged<PlayerDatabaseSystem>();
        if (dbSystem != null)
        {
            // This query doesn't exclude connection entities. Any matching entity whose account is
            // deleting triggers the default result, and other matches keep the scan going.
            foreach (var (csd, e) in
                     SystemAPI.Query<RefRO<CharacterSelectionData>>()
                         .WithEntityAccess())
            {
                if (csd.ValueRO.CharacterName.ToString() == characterName)
                {
                    if (dbSystem.IsAccountDeleting(csd.ValueRO.AccountId))
                    {
                        return new QuestSaveData
                        {
                            CharacterName = characterName,
                            ActiveQuests = new QuestEntrySave[0],
                            CompletedQuests = new CompletedQuestSave[0],
                            PlayerLevel = 1,
                            PlayerCurrentXP = 0,
                            PlayerTotalXP = 0
                        };
                    }
                }
            }
        }

        string path = GetQuestFilePath(characterName);
        if (path == null || !File.Exists(path))
        {
            return new QuestSaveData
            {
                CharacterName = characterName,
                ActiveQuests = new QuestEntrySave[0],
                CompletedQuests = new CompletedQuestSave[0],
                PlayerLevel = 1,
                PlayerCurrentXP = 0,
                PlayerTotalXP = 0
            };
        }

        string json = File.ReadAllText(path);
        // Returns the data exactly as stored. Parsing errors are not caught here.
        return JsonUtility.FromJson<QuestSaveData>(json);
    }

    /// <summary>
    /// Example: with base "/d/Quests/", the name "Ann" gives "/d/Quests/Ann.quest", whose folder
    /// plus a separator equals the base, so it is accepted. "../x" resolves to "/d/x.quest" and
    /// "a/b" to a folder "/d/Quests/a", and both return null.
    /// </summary>
    private string GetQuestFilePath(string characterName)
    {
        string baseDir = Path.GetFullPath(savePath);
        // The trailing separator lets the ordinal comparison below match the folder string
        // exactly, whether or not the full path kept its slash.
        if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            baseDir += Path.DirectorySeparatorChar;
        string fullPath = Path.GetFullPath(Path.Combine(baseDir, characterName + ".quest"));
        string dir = Path.GetDirectoryName(fullPath);
        if (dir == null || !string.Equals(dir + Path.DirectorySeparatorChar, baseDir, System.StringComparison.Ordinal))
            return null;
        return fullPath;
    }

    /// <summary>
    /// Deletes quest save files for a specific character.
    /// Uses robust validation to prevent deleting wrong files.
    /// </summary>
    /// <param name="characterName">The character name whose quests to delete</param>
    /// <returns>True if deletion succeeded or file didn't exist, false on error</returns>
    public bool DeleteQuestsForCharacter(string characterName)
    {
        // Blank names are rejected before any file work, returning false.
        if (string.IsNullOrWhiteSpace(characterName))
            return false;

        // Prevent path traversal and special names
        if (characterName == "." || characterName == ".." ||
            characterName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 ||
            characterName.Contains("/") || characterName.Contains("\\") ||
            characterName.Contains("..") || characterName.EndsWith(".") ||
            characterName.EndsWith(" "))
        {
            Debug.LogError($"[QuestSave] Invalid character name for deletion");
            return false;
        }

        // Use the constructed path for deletion
        string targetPath = Path.Combine(savePath, characterName + ".quest");
        
        // The target path comes from Path.Combine rather than GetQuestFilePath, so only the name
        // checks above keep it inside the Quests folder.
        try
        {
            if (File.Exists(targetPath))
            {
                File.Delete(targetPath);
                Debug.Log($"[QuestSave] Deleted quests for: {characterName}");
            }

            // Verify deletion succeeded
            if (File.Exists(targetPath))
            {
                // Existence is checked again after deleting, so a file that survives is reported
                // as false. A file that never existed yields true.
                Debug.LogError($"[QuestSave] Quest file still exists: {characterName}");
                return false;
            }

            return true;
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"[QuestSave] Failed to delete quests for {characterName}: {ex.Message}");
            return false;
        }
    }

    /// <summary>
    /// Server-side: Destroy all active Quest entities for a character.
    /// Returns count of destroyed quests.
    /// </summary>
    public int DestroyActiveQuestsForCharacter(string characterName)
    {
        // Returning -1 separates an invalid name from a valid name with zero quests.
        if (string.IsNullOrWhiteSpace(characterName))
            return -1;

        // Entities are collected first, because destroying them during query iteration would be a
        // structural change.
        var toDestroy = new List<Entity>();

        foreach (var (quest, entity) in
                 SystemAPI.Query<RefRO<Quest>>()
                     .WithEntityAccess())
        {
            if (quest.ValueRO.OwnerCharacterName.ToString() == characterName)
            {
                toDestroy.Add(entity);
            }
        }

        foreach (var entity in toDestroy)
        {
            // The Exists guard skips entities that are already gone, yet they are still counted in
            // the returned total.
            if (EntityManager.Exists(entity))
                EntityManager.DestroyEntity(entity);
        }

        Debug.Log($"[QuestSave] Removed {toDestroy.Count} active quests for: {characterName}");
        // The count includes quests in every state, Completed included, because the owner match
        // has no state filter.
        return toDestroy.Count;
    }

    /// <summary>
    /// Checks if any active Quest entities exist for a character.
    /// Returns true if ANY character-specific quest exists.
    /// </summary>
    public bool HasActiveQuestsForCharacter(string characterName)
    {
        if (string.IsNullOrWhiteSpace(characterName))
            return true; // Block deletion if no valid name

        foreach (var (quest, entity) in
                 SystemAPI.Query<RefRO<Quest>>()
                     .WithEntityAccess())
        {
            // Quests in any state count, including Completed ones that are still alive as
            // entities.
            if (quest.ValueRO.OwnerCharacterName.ToString() == characterName)
                return true;
        }

        return false;
    }
}
