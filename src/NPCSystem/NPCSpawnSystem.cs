/*
 * Spawns every server NPC once. It waits until the NPCSpawnerData singleton has a ghost prefab and
 * its entity has a non-empty NPCPrefabBuffer. It then instantiates one ghost per buffer element
 * through a command buffer. Each ghost gets a transform, spawn data, full-health stats and quest
 * data. Roamers get NPCRoamer, NPCRoam and dynamic physics, which NPCRoamSystem then drives, while
 * the others become kinematic statics.
 */
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using Unity.Collections;
using Unity.Physics;
using Unity.NetCode;
using UnityEngine;

namespace NPCSystem
{
    [WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
    public partial struct NPCSpawnSystem : ISystem
    {
        /// <summary>
        /// Set only after playback, so each early return above retries on the next update.
        /// </summary>
        private bool spawned;

        public void OnUpdate(ref SystemState state)
        {
            if (spawned)
                return;

            if (!SystemAPI.HasSingleton<NPCSpawnerData>())
                return;

            var spawner = SystemAPI.GetSingleton<NPCSpawnerData>();
            if (spawner.GhostPrefab == Entity.Null)
                return;

            var spawnerEntity = SystemAPI.GetSingletonEntity<NPCSpawnerData>();
            var prefabBuffer = SystemAPI.GetBuffer<NPCPrefabBuffer>(spawnerEntity);

            if (prefabBuffer.Length == 0)
                return;

            // The baker writes one element per spawn point, so the count of NPCs equals the buffer
            // length.
            int spawnCount = prefabBuffer.Length;
            var positions = new float3[spawnCount];
            var rotations = new quaternion[spawnCount];
            var isRoamer = new bool[spawnCount];
            for (int i = 0; i < spawnCount; i++)
            {
                positions[i] = prefabBuffer[i].Position;
                rotations[i] = prefabBuffer[i].Rotation;
                isRoamer[i] = prefabBuffer[i].IsRoamer;
            }

            // Instantiation is recorded and applied in a single playback, so no structural change
            // happens while the loop still reads the dynamic buffer.
            var ecb = new EntityCommandBuffer(Allocator.TempJob);

            for (int i = 0; i < spawnCount; i++)
            {
                var npc = ecb.Instantiate(spawner.GhostPrefab);

                // SetComponent is used for components the ghost prefab must already carry, because
                // playback fails if they are missing. The remaining components are added.
                ecb.SetComponent(npc, LocalTransform.FromPositionRotation(
                    positions[i],
                    rotations[i]
                ));

                ecb.SetComponent(npc, new NPCData
                {
                    SpawnPosition = positions[i],
                    SpawnRotation = rotations[i]
                });

                // Every NPC starts alive at 100 of 100 health, and its name comes from the baked
                // prefab name.
                ecb.SetComponent(npc, new NPCStats
                {
                    MaxHealth = 100f,
                    CurrentHealth = 100f,
                    NPCName = prefabBuffer[i].NPCName,
                    IsDead = 0
                });

                ecb.AddComponent(npc, new NPCQuestData
                {
                    NPCId = prefabBuffer[i].NPCId,
                    QuestId = prefabBuffer[i].QuestId,
                    NPCType = prefabBuffer[i].NPCType,
                    Interactable = prefabBuffer[i].Interactable
                });

                if (isRoamer[i])
                {
                    ecb.AddComponent<NPCRoamer>(npc);
                    // IdleTimer 0 and HasDestination 0 make NPCRoamSystem look for a destination
                    // on its first update.
                    ecb.AddComponent(npc, new NPCRoam
                    {
                        HomePosition = positions[i],
                        Destination = positions[i],
                        RoamRadius = prefabBuffer[i].RoamRadius,
                        MoveSpeed = prefabBuffer[i].MoveSpeed,
                        MinIdleTime = prefabBuffer[i].MinIdleTime,
                        MaxIdleTime = prefabBuffer[i].MaxIdleTime,
                        IdleTimer = 0f,
                        HasDestination = 0
                    });

                    var dynamicMass = PhysicsMass.CreateDynamic(MassProperties.UnitSphere, 1f);
                    // Keeping inverse inertia only on Y lets collisions spin the NPC around its
                    // vertical axis but never tip it over.
                    dynamicMass.InverseInertia = new float3(0f, 1f, 0f);
                    ecb.AddComponent(npc, dynamicMass);
                    ecb.AddComponent<PhysicsVelocity>(npc);
                    ecb.AddComponent(npc, new PhysicsGravityFactor { Value = 1f });
                }
                else
                {
                    ecb.AddComponent<NPCStatic>(npc);
                    // Kinematic mass with zero inverse inertia and zero gravity keeps a static NPC
                    // at its spawn pose despite collisions.
                    var kinematicMass = PhysicsMass.CreateKinematic(MassProperties.UnitSphere);
                    kinematicMass.InverseInertia = float3.zero;
                    ecb.AddComponent(npc, kinematicMass);
                    ecb.AddComponent<PhysicsVelocity>(npc);
                    ecb.AddComponent(npc, new PhysicsGravityFactor { Value = 0f });
                }
            }

            // Playback creates every NPC at once, and Dispose frees the TempJob allocation.
            ecb.Playback(state.EntityManager);
            ecb.Dispose();

            spawned = true;

            Debug.Log($"Spawned {spawnCount} NPCs");
        }
    }
}
