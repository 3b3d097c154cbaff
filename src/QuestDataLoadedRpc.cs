/*
 * RPC carrying a player name to signal that quest data was loaded.
 */
using Unity.Entities;
using Unity.NetCode;
using Unity.Collections;

[GhostComponentAttribute]
public struct QuestDataLoadedRpc : IRpcCommand
{
    public FixedString64Bytes PlayerName;
}
