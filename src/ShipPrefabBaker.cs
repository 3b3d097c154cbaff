/*
 * Bakes the inspector ship list into ECS, making one extra entity per entry with a prefab, holding
 * ShipSpawnerData that pairs the ID with the baked prefab.
 */
using Unity.Entities;
using Unity.Collections;
using UnityEngine;

public class ShipPrefabBaker : MonoBehaviour
{
    [System.Serializable]
    public class ShipPrefabEntry
    {
        public string shipID;
        public GameObject ghostPrefab;
    }

    public ShipPrefabEntry[] shipPrefabs;

    public class Baker : Baker<ShipPrefabBaker>
    {
        public override void Bake(ShipPrefabBaker authoring)
        {
            if (authoring.shipPrefabs == null || authoring.shipPrefabs.Length == 0)
                return;

            foreach (var entry in authoring.shipPrefabs)
            {
                // Entries without a prefab get no spawner entity, so their IDs never reach ECS.
                if (entry.ghostPrefab == null) continue;

                var spawnerEntity = CreateAdditionalEntity(TransformUsageFlags.None);

                // Dynamic flags give the prefab entity transform components so spawned ships can
                // move.
                var ghostEntity = GetEntity(entry.ghostPrefab, TransformUsageFlags.Dynamic);

                AddComponent(spawnerEntity, new ShipSpawnerData
                {
                    ShipID = new FixedString64Bytes(entry.shipID),
                    GhostPrefab = ghostEntity
                });
            }
        }
    }
}
