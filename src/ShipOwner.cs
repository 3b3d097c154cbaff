/*
 * Replicated link from a ship instance to its owner's character name, present on all ghost prefab
 * types.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;

[GhostComponent(PrefabType = GhostPrefabType.All)]
public struct ShipOwner : IComponentData
{
    [GhostField] public FixedString64Bytes OwnerCharName; // Имя владельца
    [GhostField] public FixedString64Bytes ShipID;        // ID конкретного экземпляра корабля
}
