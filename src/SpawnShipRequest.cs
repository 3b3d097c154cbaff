/*
 * Spawn request component naming the ship and its owner by network ID and character name, with a
 * flag for using a saved position alongside an explicit SpawnPosition.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Physics;
using UnityEngine;

//Запрос на спавн корабля в мире игры
public struct SpawnShipRequest : IComponentData
{
    public FixedString64Bytes ShipID;
    
    public int OwnerNetworkId;
    public FixedString64Bytes OwnerCharName;
    
    public bool UseSavedPosition;
    public float3 SpawnPosition;
}
