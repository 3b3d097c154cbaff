/*
 * Server-side system that turns each SpawnShipRequest entity into a ship entity. On frames that
 * have requests, it first reads every ShipSpawnerData into a map from ShipID to prefab. Each
 * request is then checked against the player database and matched to a prefab. The ship is placed
 * at its saved position or at the landing pad nearest its owner's ghost, and gets ShipOwner plus
 * any missing Ship, ShipInput and ShipSpeed components. Every request is destroyed when handled,
 * and requests are kept only while no prefab is known.
 */
using Unity.Entities;
using Unity.Transforms;
using Unity.NetCode;
using Unity.Collections;
using UnityEngine;
using Unity.Mathematics;

[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)] // Doar pe server
[UpdateInGroup(typeof(SimulationSystemGroup))]
public partial class ShipSpawnSystem : SystemBase
{
    /// <summary>
    /// Maps each ShipID to its ghost prefab. It is filled once, from the first frame that has a
    /// spawn request and finds the spawners.
    /// </summary>
    private NativeHashMap<FixedString64Bytes, Entity> _prefabMap;
    /// <summary>
    /// Stays false until a pass finds at least one spawner, so while it is false every frame with
    /// requests queries the spawners again.
    /// </summary>
    private bool _prefabsLoaded = false;
    private EntityQuery _requestQuery;

    protected override void OnCreate()
    {
        _requestQuery = GetEntityQuery(typeof(SpawnShipRequest));
        // The starting capacity is 10, and the map grows if more ship types are added.
        _prefabMap = new NativeHashMap<FixedString64Bytes, Entity>(10, Allocator.Persistent);
    }

    protected override void OnDestroy()
    {
        // The map uses a persistent allocation, so it has to be released here when the system is
        // destroyed.
        _prefabMap.Dispose();
    }

    protected override void OnUpdate()
    {
        // No prefab loading or other work happens until at least one request exists.
        if (_requestQuery.IsEmptyIgnoreFilter) return;

        // Load prefabs once
        if (!_prefabsLoaded)
        {
            var prefabQuery = SystemAPI.QueryBuilder().WithAll<ShipSpawnerData>().Build();
            var allPrefabs = prefabQuery.ToEntityArray(Allocator.Temp);
            var prefabData = prefabQuery.ToComponentDataArray<ShipSpawnerData>(Allocator.Temp);

            Debug.Log($"[ShipSpawnSystem] 🔍 Găsite {allPrefabs.Length} ShipSpawnerData");

            for (int i = 0; i < allPrefabs.Length; i++)
            {
                // When two spawners share a ShipID, the first one in query order keeps its prefab
                // and later ones are ignored.
                if (!_prefabMap.ContainsKey(prefabData[i].ShipID))
                {
                    _prefabMap.Add(prefabData[i].ShipID, prefabData[i].GhostPrefab);
                    Debug.Log($"[ShipSpawnSystem] ✅ Prefab încărcat: {prefabData[i].ShipID}");
                }
            }

            allPrefabs.Dispose();
            prefabData.Dispose();
            // Set only once a spawner was found, so spawners that load later are still read.
            _prefabsLoaded = _prefabMap.Count > 0;
        }

        // With no prefabs the requests are not destroyed, so they stay queued and this error
        // repeats every frame until the spawners load.
        if (_prefabMap.Count == 0)
        {
            Debug.LogError("[ShipSpawnSystem] ❌ Niciun prefab! Adaugă ShipPrefabBaker în scenă!");
            return;
        }

        // Handle spawn requests
        var requests = _requestQuery.ToEntityArray(Allocator.Temp);
        // Both arrays are copies taken before any change, so instantiating and destroying entities
        // inside the loop does not disturb the iteration. They share the query's order, so index i
        // pairs a request entity with its own data.
        var requestData = _requestQuery.ToComponentDataArray<SpawnShipRequest>(Allocator.Temp);

        for (int i = 0; i < requests.Length; i++)
        {
            var request = requestData[i];
            var reqEntity = requests[i];

            PlayerDatabaseSystem dbSys = World.GetExistingSystemManaged<PlayerDatabaseSystem>();
            // Requests for a character that is being deleted are dropped before the prefab lookup,
            // so no ship is created for them. When the database system is absent, this check is
            // skipped.
            if (dbSys != null && dbSys.IsCharacterDeleting(request.OwnerCharName))
            {
                Debug.LogWarning($"[ShipSpawn] Blocked ship for deleting character: {request.OwnerCharName}");
                EntityManager.DestroyEntity(reqEntity);
                continue;
            }

            FixedString64Bytes shipID = request.ShipID;
            string shipIDString = shipID.ToString();

            if (!_prefabMap.TryGetValue(shipID, out Entity prefab))
            {
                Debug.LogError($"[ShipSpawnSystem] ❌ Nu am găsit prefab pentru {shipIDString}!");
                // An unknown ShipID destroys the request instead of leaving it to retry on a later
                // frame.
                EntityManager.DestroyEntity(reqEntity);
                continue;
            }

            Debug.Log($"[ShipSpawnSystem] 📥 Spawn request pentru {shipIDString}");

            // Determine spawn position
            float3 spawnPos;
            // UseSavedPosition restores a stored position; otherwise the ship goes to the landing
            // pad nearest its owner's player.
            if (request.UseSavedPosition)
            {
                spawnPos = request.SpawnPosition;
            }
            else
            {
                spawnPos = GetLandingPadPosition(request.OwnerNetworkId);
            }

            Entity shipEntity = EntityManager.Instantiate(prefab);

            // FromPosition also sets rotation to identity and scale to 1, replacing the prefab's
            // own transform values.
            EntityManager.SetComponentData(shipEntity, LocalTransform.FromPosition(spawnPos));

            // ShipOwner ends up holding the request's values whether or not the prefab already
            // carried the component.
            if (EntityManager.HasComponent<ShipOwner>(shipEntity))
            {
                EntityManager.SetComponentData(shipEntity, new ShipOwner
                {
                    ShipID = request.ShipID,
                    OwnerCharName = request.OwnerCharName
                });
            }
            else
            {
                EntityManager.AddComponent<ShipOwner>(shipEntity);
                EntityManager.SetComponentData(shipEntity, new ShipOwner
                {
                    ShipID = request.ShipID,
                    OwnerCharName = request.OwnerCharName
                });
            }

            // Verificăm dacă nava are deja Ship
            // Dacă authoring-ul prefab-ului NU include Ship, îl adăugăm noi
            if (!EntityManager.HasComponent<Ship>(shipEntity))
            {
                EntityManager.AddComponent<Ship>(shipEntity);
            }

            // Components added here get default values, while a prefab that already has them keeps
            // its baked values.
            if (!EntityManager.HasComponent<ShipInput>(shipEntity))
            {
                EntityManager.AddComponent<ShipInput>(shipEntity);
            }

            if (!EntityManager.HasComponent<ShipSpeed>(shipEntity))
            {
                EntityManager.AddComponent<ShipSpeed>(shipEntity);
            }

            Debug.Log($"[ShipSpawnSystem] ✅ Navă spawnată: {shipIDString} la {spawnPos}");
            Debug.Log($"[ShipSpawnSystem] ✅ Ship={shipIDString} OwnerCharName='{request.OwnerCharName}'");

            // The request is destroyed only after a successful spawn, so it is handled once.
            EntityManager.DestroyEntity(reqEntity);
        }

        requests.Dispose();
        requestData.Dispose();
    }

    /// <summary>
    /// Returns the world position of the landing pad closest to the ghost owned by ownerNetworkId,
    /// or (0, 50, 0) when no such ghost or no pad exists.
    /// </summary>
    private float3 GetLandingPadPosition(int ownerNetworkId)
    {
        bool playerFound = false;
        float3 playerPos = default;

        foreach (var (owner, transform) in
            SystemAPI.Query<RefRO<GhostOwner>, RefRO<LocalTransform>>())
        {
            // The first entity whose GhostOwner matches stands for the player, and any later
            // entity with the same id is not checked.
            if (owner.ValueRO.NetworkId == ownerNetworkId)
            {
                playerPos = transform.ValueRO.Position;
                playerFound = true;
                break;
            }
        }

        if (!playerFound)
            return new float3(0, 50, 0);

        // Disabled pads are included, so a pad still counts while its entity is disabled.
        var landingPadQuery = EntityManager.CreateEntityQuery(new EntityQueryDesc
        {
            All = new[]
            {
                ComponentType.ReadOnly<LandingPadSpawnPoint>(),
                ComponentType.ReadOnly<LocalToWorld>()
            },
            Options = EntityQueryOptions.IncludeDisabledEntities
        });

        var pads = landingPadQuery.ToEntityArray(Allocator.Temp);

        try
        {
            if (pads.Length == 0)
                return new float3(0, 50, 0);

            float closestDist = float.MaxValue;
            float3 closestPos = default;

            foreach (var pad in pads)
            {
                float3 padPos = EntityManager.GetComponentData<LocalToWorld>(pad).Position;
                // Squared distances rank pads the same way real distances do. For a player at
                // (0,0,0), a pad at (3,0,4) gives 25 and one at (1,0,1) gives 2, so the second
                // wins; on a tie the earlier pad stays.
                float distSq = math.distancesq(playerPos, padPos);

                if (distSq < closestDist)
                {
                    closestDist = distSq;
                    closestPos = padPos;
                }
            }

            return closestPos;
        }
        finally
        {
            // The finally block releases the temp array on both return paths.
            pads.Dispose();
        }
    }
}
