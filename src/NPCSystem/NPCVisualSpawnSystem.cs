using Unity.Entities;
using Unity.NetCode;
using Unity.Collections;
using UnityEngine;
using Unity.Transforms;
using System.Collections.Generic;

namespace NPCSystem
{
    /// <summary>
    /// Client-side MonoBehaviour. Once a client world is in game and one second has passed, it
    /// creates a GameObject for each replicated NPC, also for NPCs that replicate later. Each NPC
    /// name is matched to a prefab in Resources/NPC, and the GameObject is bound to its entity
    /// through EntityPositionFollower.
    /// </summary>
    public class NPCVisualSpawnSystem : MonoBehaviour
    {
        private GameObject[] npcVisualPrefabs;

        private World clientWorld;
        private float timer;
        // The NPC entities already handled, each once.
        private readonly HashSet<Entity> spawned = new HashSet<Entity>();

        void Awake()
        {
            // Visual prefab names must equal the NPC names baked on the server, which are the
            // server prefab names.
            npcVisualPrefabs = Resources.LoadAll<GameObject>("NPC");
        }

        void Update()
        {
            if (clientWorld == null)
            {
                if (ClientServerBootstrap.ClientWorlds != null &&
                    ClientServerBootstrap.ClientWorlds.Count > 0)
                {
                    clientWorld = ClientServerBootstrap.ClientWorlds[0];
                }

                // The world is only captured here; checks begin on the next frame.
                return;
            }

            var em = clientWorld.EntityManager;

            // Once the connection has been in game for a second, the scan below is not repeated.
            bool hasNetwork = timer >= 1f;

            if (!hasNetwork)
            {
                // Spawning waits until some entity carries NetworkStreamInGame, meaning the
                // connection is in game.
                var allEntities = em.GetAllEntities(Allocator.Temp);
                foreach (var e in allEntities)
                {
                    if (em.HasComponent<NetworkStreamInGame>(e))
                    {
                        hasNetwork = true;
                        break;
                    }
                }
                allEntities.Dispose();
            }

            if (!hasNetwork)
                return;

            // Time counts only after the connection is in game. Once it passes one second, the
            // query runs every frame.
            timer += Time.deltaTime;
            if (timer < 1f)
                return;

            using var query = em.CreateEntityQuery(
                typeof(NPCData),
                typeof(NPCStats),
                typeof(LocalTransform)
            );

            if (query.IsEmpty)
                return;

            var entities = query.ToEntityArray(Allocator.Temp);
            foreach (var entity in entities)
            {
                if (!spawned.Add(entity))
                    continue;
                var transform = em.GetComponentData<LocalTransform>(entity);
                var stats = em.GetComponentData<NPCStats>(entity);

                string npcName = stats.NPCName.ToString();

                GameObject prefab = null;
                foreach (var p in npcVisualPrefabs)
                {
                    if (p != null && p.name == npcName)
                    {
                        prefab = p;
                        break;
                    }
                }

                if (prefab == null)
                {
                    Debug.LogWarning($"[NPC VISUAL] No visual prefab found for '{npcName}'");
                    continue;
                }

                var go = GameObject.Instantiate(
                    prefab,
                    transform.Position,
                    transform.Rotation
                );

                var follower = go.AddComponent<EntityPositionFollower>();
                follower.Entity = entity;
                follower.world = clientWorld;
            }

            entities.Dispose();
        }
    }
}
