/*
 * Moves roaming NPCs on the server by alternating between idle and walking. While idle, a timer
 * counts down, and then a random point on the NavMesh around the spawn position is picked. While
 * walking, the horizontal velocity steers toward that point and the NPC turns to face it. Within
 * 0.5 units of the point it stops and draws a random idle time. NPCAnimationState.IsMoving is
 * updated for entities that have it, and one random generator is shared by every NPC and by
 * TryFindDestination.
 */
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using Unity.Physics;
using Unity.NetCode;
using UnityEngine;
using UnityEngine.AI;

namespace NPCSystem
{
    [WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
    public partial class NPCRoamSystem : SystemBase
    {
        /// <summary>
        /// Seeded with a fixed index, so a server run replays the same sequence of picks for the
        /// same update order.
        /// </summary>
        private Unity.Mathematics.Random _random;

        [UnityEngine.Scripting.Preserve]
        protected override void OnCreate()
        {
            _random = Unity.Mathematics.Random.CreateFromIndex(12345);
        }

        [UnityEngine.Scripting.Preserve]
        protected override void OnUpdate()
        {
            float deltaTime = SystemAPI.Time.DeltaTime;

            foreach (var (roam, npcData, transform, velocity, entity) in
                     SystemAPI.Query<RefRW<NPCRoam>, RefRO<NPCData>, RefRW<LocalTransform>, RefRW<PhysicsVelocity>>()
                     .WithAll<NPCRoamer>()
                     .WithEntityAccess())
            {
                // The animation state is optional, so roaming works without it and only the flag
                // write is skipped.
                bool hasAnimState = EntityManager.HasComponent<NPCAnimationState>(entity);

                if (roam.ValueRO.HasDestination == 0)
                {
                    // Only x and z are cleared, so the vertical velocity stays free for gravity.
                    velocity.ValueRW.Linear.x = 0f;
                    velocity.ValueRW.Linear.z = 0f;

                    if (hasAnimState)
                    {
                        var animState = EntityManager.GetComponentData<NPCAnimationState>(entity);
                        animState.IsMoving = 0;
                        EntityManager.SetComponentData(entity, animState);
                    }

                    // The timer starts at 0 on spawn, so a new roamer tries to find a destination
                    // on its first update.
                    roam.ValueRW.IdleTimer -= deltaTime;
                    if (roam.ValueRO.IdleTimer <= 0f)
                    {
                        if (TryFindDestination(npcData.ValueRO.SpawnPosition, roam.ValueRO.RoamRadius, out float3 destination))
                        {
                            roam.ValueRW.Destination = destination;
                            roam.ValueRW.HasDestination = 1;
                        }
                        else
                        {
                            // If all eight samples miss the NavMesh, the next try waits one second
                            // instead of repeating every frame.
                            roam.ValueRW.IdleTimer = 1f;
                        }
                    }
                    // Walking starts on the next update after a destination is set.
                    continue;
                }

                float3 toDestination = roam.ValueRO.Destination - transform.ValueRO.Position;
                // Height is ignored, so arrival is tested on horizontal distance. For example, a
                // gap of (0.3, 5, 0.3) has length about 0.42, which counts as arrived.
                toDestination.y = 0f;

                if (math.length(toDestination) < 0.5f)
                {
                    velocity.ValueRW.Linear.x = 0f;
                    velocity.ValueRW.Linear.z = 0f;

                    if (hasAnimState)
                    {
                        var animState = EntityManager.GetComponentData<NPCAnimationState>(entity);
                        animState.IsMoving = 0;
                        EntityManager.SetComponentData(entity, animState);
                    }

                    roam.ValueRW.HasDestination = 0;
                    // The next idle time is drawn uniformly from MinIdleTime up to MaxIdleTime.
                    roam.ValueRW.IdleTimer = _random.NextFloat(roam.ValueRO.MinIdleTime, roam.ValueRO.MaxIdleTime);
                    continue;
                }

                // The length here is at least 0.5, so normalizing never divides by zero.
                toDestination = math.normalize(toDestination);
                // For example, direction (0.6, 0, 0.8) at speed 2 gives a velocity of (1.2, y,
                // 1.6).
                velocity.ValueRW.Linear.x = toDestination.x * roam.ValueRO.MoveSpeed;
                velocity.ValueRW.Linear.z = toDestination.z * roam.ValueRO.MoveSpeed;

                if (hasAnimState)
                {
                    var animState = EntityManager.GetComponentData<NPCAnimationState>(entity);
                    animState.IsMoving = 1;
                    EntityManager.SetComponentData(entity, animState);
                }

                quaternion targetRotation = quaternion.LookRotationSafe(toDestination, math.up());
                // The blend factor is deltaTime × 8, clamped to 1. At 60 fps it covers about 13%
                // of the remaining turn each frame, and when deltaTime is 0.125 or more it snaps
                // to the target.
                transform.ValueRW.Rotation = math.slerp(transform.ValueRO.Rotation, targetRotation, math.saturate(deltaTime * 8f));
            }
        }

        /// <summary>
        /// Makes up to eight attempts, each aiming at a random horizontal direction at a distance
        /// from 0.25 × roamRadius up to roamRadius (2.5 to 10 for a radius of 10). The nearest
        /// NavMesh point within 9 units is taken. On failure, destination is left at homePosition.
        /// </summary>
        private bool TryFindDestination(float3 homePosition, float roamRadius, out float3 destination)
        {
            destination = homePosition;

            for (int attempt = 0; attempt < 8; attempt++)
            {
                float2 direction = _random.NextFloat2Direction();
                float distance = _random.NextFloat(roamRadius * 0.25f, roamRadius);
                Vector3 candidate = homePosition + new float3(direction.x, 0f, direction.y) * distance;

                if (NavMesh.SamplePosition(candidate, out NavMeshHit hit, 9f, NavMesh.AllAreas))
                {
                    destination = hit.position;
                    return true;
                }
            }

            return false;
        }
    }
}
