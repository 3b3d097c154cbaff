/*
 * Client MonoBehaviour that gives player ghosts a scene model. Once the first client world is in
 * game, it periodically finds entities that have PlayerVisualData and LocalTransform but no
 * PlayerVisualSpawned. For each one it instantiates the prefab named by VisualName, binds an
 * EntityPositionFollower to the entity, and tags the entity.
 */
using UnityEngine;
using Unity.Entities;
using Unity.NetCode;
using Unity.Transforms;
using System.Linq;
using Unity.Collections;

public class PlayerVisualSpawnSystem : MonoBehaviour
{
    public GameObject[] visualPrefabs;

    private World clientWorld;
    private float timer = 0f;
    private bool hasDebugged = false;

    void Start()
    {
        // Batch mode has no rendering, so the component turns itself off.
        if (Application.isBatchMode)
        {
            enabled = false;
            return;
        }
    }

    void Update()
    {
        if (clientWorld == null)
        {
            if (ClientServerBootstrap.ClientWorlds != null && ClientServerBootstrap.ClientWorlds.Count > 0)
            {
                clientWorld = ClientServerBootstrap.ClientWorlds[0];
                // The frame that finds the world only caches it; the work starts on the next
                // frame.
                return;
            }
            else
            {
                Debug.LogWarning("[VisualSpawn] No ClientWorld found!");
                return;
            }
        }

        // A disposed world is dropped, so the next frame searches ClientWorlds again.
        if (!clientWorld.IsCreated)
        {
            clientWorld = null;
            return;
        }

        var em = clientWorld.EntityManager;

        bool isConnected = false;
        var allEntities = em.GetAllEntities(Allocator.Temp);
        foreach (var entity in allEntities)
        {
            if (em.HasComponent<NetworkStreamInGame>(entity))
            {
                isConnected = true;
                break;
            }
        }
        allEntities.Dispose();

        if (!isConnected)
            return;

        // Throttle: the scan below runs at most once per 0.5 s of accumulated frame time, and then
        // the timer resets to zero.
        timer += Time.deltaTime;
        if (timer < 0.5f)
            return;
        timer = 0f;

        allEntities = em.GetAllEntities(Allocator.Temp);

        foreach (var entity in allEntities)
        {
            if (!em.HasComponent<PlayerVisualData>(entity) ||
                !em.HasComponent<LocalTransform>(entity) ||
                em.HasComponent<PlayerVisualSpawned>(entity))
                continue;

            var visualData = em.GetComponentData<PlayerVisualData>(entity);
            var localTransform = em.GetComponentData<LocalTransform>(entity);

            var visualName = visualData.VisualName.ToString();
            if (string.IsNullOrWhiteSpace(visualName))
                continue;

            // Names compare case-insensitively and the first match wins; with no match, the entity
            // is tried again on the next scan.
            var prefab = visualPrefabs.FirstOrDefault(p => p != null && string.Equals(p.name, visualName, System.StringComparison.OrdinalIgnoreCase));
            if (prefab == null)
                continue;

            var instance = Instantiate(prefab, localTransform.Position, localTransform.Rotation);

            var follower = instance.AddComponent<EntityPositionFollower>();
            follower.Entity = entity;
            follower.world = clientWorld;

            // This tag keeps later scans from spawning a second visual.
            em.AddComponentData(entity, new PlayerVisualSpawned());
        }

        allEntities.Dispose();
    }
}
