using Unity.Entities;
using Unity.NetCode;
using Unity.Collections;

/// <summary>
/// Same shape as RecallShipRequest: a player entity plus a ship ID.
/// </summary>
public struct SellShipRequest : IRpcCommand
{
    public Entity PlayerEntity;
    public FixedString64Bytes ShipID; // ID корабля, который хотим продать
}
