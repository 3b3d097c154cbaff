/*
 * A quest template with managed string and array fields, so it cannot be stored in unmanaged
 * components or blobs.
 */
using Unity.Entities;
using Unity.Collections;

public struct QuestDefinition
{
    public string QuestId;
    public string QuestName;
    public string Description;
    public int RequiredLevel;
    public string PrerequisiteQuestId;

    public int RewardXP;
    public int RewardCredits;

    public ObjectiveDefinition[] Objectives;
}
