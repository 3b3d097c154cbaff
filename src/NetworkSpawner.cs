/*
 * Authoring component baked into spawn settings. The baker puts the spawn point's world position
 * into SpawnPositionData and the ghost prefab into the GamePrefabs component that SpawnSystem
 * reads. It adds each one only when its field is assigned.
 */
using Unity.Entities;
using UnityEngine;
using Unity.Mathematics;
using Unity.Transforms;
using Unity.Physics;

public class NetworkSpawner : MonoBehaviour
{
    public GameObject ghostPrefab;
    public Transform spawnPoint;

    private class Baker : Baker<NetworkSpawner>
    {
        public override void Bake(NetworkSpawner authoring)
        {
            // None flags: this entity only carries data and gets no transform.
            var entity = GetEntity(TransformUsageFlags.None);

            if (authoring.spawnPoint != null)
            {
                AddComponent(entity, new SpawnPositionData
                {
                    Value = authoring.spawnPoint.position
                });
            }

            if (authoring.ghostPrefab != null)
            {
                AddComponent(entity, new GamePrefabs
                {
                    GhostPrefab = GetEntity(authoring.ghostPrefab, TransformUsageFlags.Dynamic)
                });
            }
        }
    }
}
