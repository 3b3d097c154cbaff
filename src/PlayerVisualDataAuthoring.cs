/*
 * Bakes a dynamic-transform entity with a PlayerVisualData component whose VisualName is left at
 * its default value.
 */
using Unity.Entities;
using Unity.Collections;
using UnityEngine;

public class PlayerVisualDataAuthoring : MonoBehaviour
{
    public string visualName = "";

    class Baker : Baker<PlayerVisualDataAuthoring>
    {
        public override void Bake(PlayerVisualDataAuthoring authoring)
        {
            // Dynamic flags give the entity a transform that can move at runtime.
            var entity = GetEntity(TransformUsageFlags.Dynamic);

            AddComponent(entity, new PlayerVisualData
            {
                VisualName = default
            });
        }
    }
}
