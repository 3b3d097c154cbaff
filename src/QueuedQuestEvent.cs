/*
 * Buffer of pending quest events, each with a timestamp; ten fit inline before the buffer spills
 * to heap storage.
 */
using Unity.Entities;
using Unity.Collections;

[InternalBufferCapacity(10)]
public struct QueuedQuestEvent : IBufferElementData
{
    public FixedString64Bytes EventType;
    public FixedString64Bytes TargetId;
    public int Amount;
    public Entity SourceEntity;
    public float Timestamp;
}
