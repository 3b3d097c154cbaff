/*
 * Flattened RPC snapshot for one player's quest UI. It carries only one active quest and one
 * objective's progress, along with the player's level and XP, reward amounts, and the ID of a
 * removed quest.
 */
using Unity.Entities;
using Unity.NetCode;
using Unity.Collections;

public struct QuestSyncRpc : IRpcCommand
{
    public FixedString64Bytes PlayerName;

    // Активный квест для UI
    public FixedString128Bytes ActiveQuestId;
    public FixedString128Bytes ActiveQuestName;
    public FixedString128Bytes QuestDescription;
    public int ActiveQuestObjectiveCurrent;
    public int ActiveQuestObjectiveRequired;
    public FixedString128Bytes ActiveQuestObjectiveDesc;

    // Прогресс игрока
    public int PlayerLevel;
    public int PlayerCurrentXP;
    public int PlayerTotalXP;

    // Для наград
    public int RewardXP;
    public int RewardCredits;
    public FixedString128Bytes RemovedQuestId;
}
