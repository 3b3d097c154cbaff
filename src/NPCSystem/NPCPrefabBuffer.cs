/*
 * Buffer element describing one NPC to spawn: its pose, name and ID strings, type byte,
 * interactable flag, quest link and roaming parameters, all in fixed-size fields so it can live in
 * an entity buffer.
 */
using Unity.Entities;
using Unity.Mathematics;
using Unity.Collections;

namespace NPCSystem
{
public struct NPCPrefabBuffer : IBufferElementData
{
    public float3 Position;
    public quaternion Rotation;
    public bool IsRoamer;
    public FixedString64Bytes NPCName;
    public FixedString64Bytes NPCId;
    public byte NPCType;
    public bool Interactable;
    public FixedString64Bytes QuestId;
    public float RoamRadius;
    public float MoveSpeed;
    public float MinIdleTime;
    public float MaxIdleTime;
}
}
