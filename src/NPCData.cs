/*
 * Replicates to clients the position and rotation that an NPC spawned with.
 */
using Unity.Entities;
using Unity.NetCode;
using Unity.Mathematics;
using Unity.Collections;

[GhostComponent]
public struct NPCData : IComponentData
{
    [GhostField] public float3 SpawnPosition;
    [GhostField] public quaternion SpawnRotation;
}
