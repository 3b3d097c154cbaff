/*
 * RPC carrying only the ID of the ship to leave.
 */
using Unity.Entities;
using Unity.NetCode;
using Unity.Collections;

public struct RequestExitShipRpc : IRpcCommand
{
    public FixedString64Bytes ShipID;
}
