/*
 * RPC naming a player entity, a ship ID and a price for a ship purchase.
 */
using Unity.Entities;
using Unity.NetCode;
using Unity.Collections;

public struct PurchaseShipRequest : IRpcCommand
{
    public Entity PlayerEntity;
    public FixedString64Bytes ShipID;
    public int Price;
}
