/*
 * Serializable containers for a character's saved quest progress: active quests with their
 * objectives and rewards, completed quest ids with a timestamp, and the player's level and XP
 * totals.
 */
using System;

[Serializable]
public class QuestSaveData
{
    public string CharacterName;
    public QuestEntrySave[] ActiveQuests;
    public CompletedQuestSave[] CompletedQuests;

    // Player progression
    public int PlayerLevel;
    public int PlayerCurrentXP;
    public int PlayerTotalXP;
}

[Serializable]
public class QuestEntrySave
{
    public string QuestId;
    public string QuestName;
    public string Description;
    public int RewardXP;
    public int RewardCredits;
    /// <summary>
    /// Stored as a raw byte; its values are defined by the code that reads it.
    /// </summary>
    public byte State;
    public ObjectiveSave[] Objectives;
}

[Serializable]
public class ObjectiveSave
{
    public string ObjectiveId;
    public int CurrentAmount;
    public int RequiredAmount;
    public bool IsComplete;
}

[Serializable]
public class CompletedQuestSave
{
    public string QuestId;
    public long CompletedTimestamp;
}
