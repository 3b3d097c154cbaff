/*
 * Bakes one entity tagged TreeRegistry, with a buffer of prefab entities that the server planting
 * system picks from at random.
 */
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;

public class TreeRegistryAuthoring : MonoBehaviour
{
    [Header("Tree Prefabs")]
    public GameObject[] treePrefabs;

    public class Baker : Baker<TreeRegistryAuthoring>
    {
        public override void Bake(TreeRegistryAuthoring authoring)
        {
            var entity = GetEntity(TransformUsageFlags.None);

            AddComponent(entity, new TreeRegistry());

            var buffer =
                AddBuffer<TreePrefabElement>(entity);
            
            foreach (var prefab in authoring.treePrefabs)
            {
                // Null slots are skipped, so the buffer can be shorter than the array.
                if (prefab == null) continue;

                buffer.Add(new TreePrefabElement
                {
                    Prefab = GetEntity(prefab, TransformUsageFlags.Dynamic)
                });
            }
        }
    }
}
