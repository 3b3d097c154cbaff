/*
 * Bakes the authoring object into an entity with dynamic transform usage and a PlantableGround
 * component, marking it as plantable ground.
 */
using Unity.Entities;
using UnityEngine;

public class PlantableGroundAuthoring : MonoBehaviour
{
    private class Baker : Baker<PlantableGroundAuthoring>
    {
        public override void Bake(PlantableGroundAuthoring authoring)
        {
            var entity = GetEntity(TransformUsageFlags.Dynamic);

            AddComponent<PlantableGround>(entity);
        }
    }
}
