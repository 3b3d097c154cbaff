/*
 * RPC carrying only the ID of the ship to enter.
 */
using Unity.Entities;
using Unity.NetCode;
using Unity.Collections;

public struct RequestEnterShipRpc : IRpcCommand
{
    public FixedString64Bytes ShipID;
}
