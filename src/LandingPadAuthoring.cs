/*
 * Bakes the authoring GameObject into a dynamic-transform entity tagged with Simulate and a
 * LandingPadSpawnPoint whose Value is 1.
 */
using Unity.Entities;
using UnityEngine;

public class LandingPadAuthoring : MonoBehaviour
{
    class Baker : Baker<LandingPadAuthoring>
    {
        public override void Bake(LandingPadAuthoring authoring)
        {
            var entity = GetEntity(TransformUsageFlags.Dynamic);
            AddComponent(entity, new LandingPadSpawnPoint { Value = 1 });
            AddComponent<Simulate>(entity);
        }
    }
}
