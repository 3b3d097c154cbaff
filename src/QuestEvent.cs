using Unity.Entities;
using Unity.Collections;

public struct QuestEvent : IComponentData
{
    /// <summary>
    /// QuestObjective.EventType holds only 29 bytes, so longer event type names cannot be stored on
    /// an objective.
    /// </summary>
    public FixedString64Bytes EventType;  // "kill", "collect", "talk", "npc_kill"
    public FixedString64Bytes TargetId;   // ID цели
    public int Amount;                    // Количество
    public Entity SourceEntity;           // От кого событие
}

/// <summary>
/// Same fields as QuestEvent, except that PlayerEntity takes the place of SourceEntity.
/// </summary>
public struct QuestEventRpc : Unity.NetCode.IRpcCommand
{
    public FixedString64Bytes EventType;
    public FixedString64Bytes TargetId;
    public int Amount;
    public Entity PlayerEntity;
}
