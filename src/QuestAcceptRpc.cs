/*
 * A request RPC naming a quest and an NPC, and a reply RPC that carries only a success flag.
 */
using Unity.Entities;
using Unity.NetCode;
using Unity.Collections;

public struct QuestAcceptRpc : IRpcCommand
{
    public FixedString64Bytes QuestId;
    public FixedString64Bytes NPCId;
}

public struct QuestAcceptResultRpc : IRpcCommand
{
    public bool Success;
}
