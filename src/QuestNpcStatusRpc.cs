/*
 * A request and response RPC pair keyed by NPC ID and quest ID; the response echoes both IDs and
 * adds the NPC's quest status.
 */
using Unity.Entities;
using Unity.NetCode;
using Unity.Collections;

public struct QuestNpcStatusRequestRpc : IRpcCommand
{
    public FixedString64Bytes NPCId;
    public FixedString64Bytes QuestId;
}

public struct QuestNpcStatusResponseRpc : IRpcCommand
{
    public FixedString64Bytes NPCId;
    public FixedString64Bytes QuestId;
    public NPCQuestStatus Status;
}
