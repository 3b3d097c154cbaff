/*
 * Recreates a character's saved active quests as entities when other code calls
 * LoadQuestsForPlayer; per-frame updates do nothing.
 */
using Unity.Entities;
using UnityEngine;

[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial class PlayerQuestLoadSystem : SystemBase
{
    private QuestSaveSystem _saveSystem;

    protected override void OnCreate()
    {
        _saveSystem = World.GetExistingSystemManaged<QuestSaveSystem>();
    }

    protected override void OnUpdate()
    {
        // Nothing per frame — loading happens through LoadQuestsForPlayer
    }

    /// <summary>
    /// Fetches saved quests for the character and creates quest entities for this player.
    /// </summary>
    public void LoadQuestsForPlayer(Entity playerEntity, string characterName)
    {
        // The save system is looked up only in OnCreate. If it was missing then, loading does
        // nothing.
        if (_saveSystem == null) return;

        QuestSaveData saveData = _saveSystem.LoadQuestsForCharacter(characterName);

        // Each active quest becomes an entity with a Quest component, a QuestObjective buffer and
        // an AssignedToPlayer link. The saved state number is cast to QuestState, while item
        // rewards and objective descriptions are set to zero or empty.
        foreach (var questSave in saveData.ActiveQuests)
        {
            Entity questEntity = EntityManager.CreateEntity();
            EntityManager.AddComponentData(questEntity, new Quest
            {
                QuestId = questSave.QuestId,
                OwnerCharacterName = characterName,
                QuestName = questSave.QuestName,
                Description = questSave.Description,
                State = (QuestState)questSave.State,
                RewardXP = questSave.RewardXP,
                RewardCredits = questSave.RewardCredits,
                RewardItemId = 0,
                RewardItemAmount = 0
            });

            // The buffer is filled before the AddComponentData below, because that structural
            // change invalidates this DynamicBuffer handle.
            var buffer = EntityManager.AddBuffer<QuestObjective>(questEntity);
            foreach (var obj in questSave.Objectives)
            {
                buffer.Add(new QuestObjective
                {
                    ObjectiveId = obj.ObjectiveId,
                    Description = "",
                    CurrentAmount = obj.CurrentAmount,
                    RequiredAmount = obj.RequiredAmount,
                    IsComplete = obj.IsComplete
                });
            }

            EntityManager.AddComponentData(questEntity, new AssignedToPlayer
            {
                PlayerEntity = playerEntity
            });
        }

        Debug.Log($"[QuestLoad] Loaded {saveData.ActiveQuests.Length} quests for {characterName}");
    }
}
