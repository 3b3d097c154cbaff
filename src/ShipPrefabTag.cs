using Unity.Collections;
using Unity.Entities;

/// <summary>
/// Here ShipID is a type ID, while ShipOwner.ShipID names one instance.
/// </summary>
public struct ShipPrefabTag : IComponentData
{
    public FixedString64Bytes ShipID; // ID типа (Fighter, Freighter)
}
