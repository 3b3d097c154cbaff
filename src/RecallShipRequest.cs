/*
 * RPC naming a player entity and the ID of the ship to recall.
 */
using Unity.Entities;
using Unity.NetCode;
using Unity.Collections;

public struct RecallShipRequest : IRpcCommand
{
    public Entity PlayerEntity;
    public FixedString64Bytes ShipID;
}
