/*
 * A replicated quest instance with its ID, owning character, display name and description, state
 * and rewards in XP, credits and one item. Every field is a GhostField, so clients receive the
 * same quest data the server holds.
 */
using Unity.Entities;
using Unity.Collections;
using Unity.NetCode;

[GhostComponent]
public struct Quest : IComponentData
{
    [GhostField] public FixedString64Bytes QuestId;
    [GhostField] public FixedString64Bytes OwnerCharacterName; // Ключевое поле для сопоставления
    [GhostField] public FixedString128Bytes QuestName;
    [GhostField] public FixedString128Bytes Description;
    [GhostField] public QuestState State;
    [GhostField] public int RewardXP;
    [GhostField] public int RewardCredits;
    [GhostField] public int RewardItemId;
    [GhostField] public int RewardItemAmount;
}
