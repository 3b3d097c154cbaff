/*
 * Fixed-size UI message text paired with a float timestamp.
 */
using Unity.Collections;
using Unity.Entities;

public struct UIMessageEvent : IComponentData
{
    public FixedString128Bytes Message;
    public float Timestamp;
}
