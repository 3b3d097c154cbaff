/*
 * Pairs a ship ID string with the ghost prefab entity to spawn.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;

public struct ShipSpawnerData : IComponentData
{
    public FixedString64Bytes ShipID; // "Fighter_01"
    public Entity GhostPrefab;
}
