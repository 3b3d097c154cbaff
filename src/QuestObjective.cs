/*
 * Per-quest objective buffer that tracks progress toward a required amount for one event type and
 * target; five elements fit inline in the chunk before the buffer moves to heap storage.
 */
using Unity.Entities;
using Unity.Collections;

[InternalBufferCapacity(5)]
public struct QuestObjective : IBufferElementData
{
    public FixedString64Bytes ObjectiveId;
    public FixedString128Bytes Description;
    public FixedString32Bytes EventType;
    public FixedString64Bytes TargetId;
    public int CurrentAmount;
    public int RequiredAmount;
    public bool IsComplete;
}
