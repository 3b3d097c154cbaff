/*
 * Turns an NPCSpawner authoring object into the spawner entity that NPCSpawnSystem reads. Each
 * prefab entry's spawn points are flattened into NPCPrefabBuffer elements, combining per-point
 * pose and movement type with per-prefab speed, idle times and NPCInteract identity. The shared
 * ghost prefab is then stored in NPCSpawnerData.
 */
using Unity.Entities;
using Unity.Mathematics;
using Unity.Collections;
using UnityEngine;

namespace NPCSystem
{
    public class NPCSpawnerBaker : Baker<NPCSpawner>
    {
        public override void Bake(NPCSpawner authoring)
        {
            // The spawner entity only holds data, so it needs no transform.
            var spawnerEntity = GetEntity(TransformUsageFlags.None);

            var prefabBuffer = AddBuffer<NPCPrefabBuffer>(spawnerEntity);

            foreach (var entry in authoring.npcPrefabs)
            {
                // Null entries, and prefabs without NPCInteract (which are logged), add no spawn
                // points.
                if (entry.prefab == null)
                    continue;

                var npcInteract = entry.prefab.GetComponent<NPCInteract>();
                if (npcInteract == null)
                {
                    Debug.LogError($"NPC prefab {entry.prefab.name} has no NPCInteract component.");
                    continue;
                }

                foreach (var point in entry.spawnPoints)
                {
                    // A prefab with three spawn points yields three elements that share its name,
                    // speed and quest fields but each have their own pose, movement type and roam
                    // radius.
                    prefabBuffer.Add(new NPCPrefabBuffer
                    {
                        Position = point.position,
                        Rotation = quaternion.EulerXYZ(0f, math.radians(point.rotationY), 0f),
                        IsRoamer = point.movementType == NPCMovementType.Roamer,
                        NPCName = entry.prefab.name,
                        RoamRadius = point.roamRadius,
                        MoveSpeed = entry.moveSpeed,
                        MinIdleTime = entry.minIdleTime,
                        MaxIdleTime = entry.maxIdleTime,

                        NPCId = new FixedString64Bytes(npcInteract.npcId),
                        NPCType = (byte)npcInteract.npcType,
                        Interactable = npcInteract.interactable,
                        QuestId = new FixedString64Bytes(npcInteract.questId)
                    });
                }
            }

            // Every spawned NPC instantiates this one ghost, whatever its source prefab, and the
            // prefab name is kept only as NPCName.
            AddComponent(spawnerEntity, new NPCSpawnerData
            {
                GhostPrefab = GetEntity(authoring.npcGhostPrefab, TransformUsageFlags.Dynamic)
            });
        }
    }
}
