/*
 * Per-player quest counters and an XP total, plus the blob layout of quest ID strings that
 * PlayerQuestIndex references.
 */
using Unity.Entities;
using Unity.Collections;
using Unity.NetCode;

public struct QuestLog : IComponentData
{
    public int ActiveQuestCount;
    public int CompletedQuestCount;
    public int TotalXPFromQuests;
}

public struct QuestIndexBlob
{
    public BlobArray<FixedString64Bytes> QuestIds;
}
