/*
 * Holds spawner data with the NPC ghost prefab, a roaming state component with home, destination,
 * radius, speed and idle timing, and two empty tags that separate roaming NPCs from static ones.
 */
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;

namespace NPCSystem
{
    public struct NPCSpawnerData : IComponentData
    {
        public Entity GhostPrefab;
    }

    public struct NPCRoam : IComponentData
    {
        public float3 HomePosition;
        public float3 Destination;
        public float RoamRadius;
        public float MoveSpeed;
        public float MinIdleTime;
        public float MaxIdleTime;
        public float IdleTimer;
        public byte HasDestination;
    }

    public struct NPCRoamer : IComponentData
    {
    }

    public struct NPCStatic : IComponentData
    {
    }
}
