/*
 * The baker turns this authoring object into a transform-less entity holding ShipSpawnerData,
 * whose GhostPrefab is the prefab baked with dynamic transforms so its instances can move.
 */
using Unity.Entities;
using UnityEngine;

public class ShipSpawner : MonoBehaviour
{
    public GameObject ghostPrefab;

    public class Baker : Baker<ShipSpawner>
    {
        public override void Bake(ShipSpawner authoring)
        {
            var entity = GetEntity(TransformUsageFlags.None);
            AddComponent(entity, new ShipSpawnerData
            {
                GhostPrefab = GetEntity(authoring.ghostPrefab, TransformUsageFlags.Dynamic)
            });
        }
    }
}
