/*
 * Bakes an NPC with 100 of 100 health, not dead, named after its GameObject. It also adds a
 * capsule physics collider so raycasts can hit it. The collider blob is registered with the baker,
 * and PhysicsWorldIndex puts the entity into a physics world.
 */
using Unity.Entities;
using Unity.Collections;
using Unity.Mathematics;
using Unity.Physics;
using UnityEngine;
using Unity.Transforms;

public class NPCStatsAuthoring : MonoBehaviour
{
    class Baker : Baker<NPCStatsAuthoring>
    {
        public override void Bake(NPCStatsAuthoring authoring)
        {
            Entity entity = GetEntity(TransformUsageFlags.Dynamic);

            AddComponent(entity, new NPCStats
            {
                MaxHealth = 100f,
                CurrentHealth = 100f,
                NPCName = new FixedString64Bytes(authoring.gameObject.name),
                IsDead = 0
            });

            // Ajouter le collider pour que le raycast puisse le détecter
            var capsule = Unity.Physics.CapsuleCollider.Create(new CapsuleGeometry
            {
                Vertex0 = new float3(0f, 0.5f, 0f),
                Vertex1 = new float3(0f, 2.3f, 0f),
                Radius = 0.5f
            }, CollisionFilter.Default);
            
            // The capsule segment runs from y 0.5 to 2.3 with radius 0.5, so its surface covers 0
            // to 2.8 above the entity's origin.
            Unity.Entities.Hash128 colliderHash;
            AddBlobAsset(ref capsule, out colliderHash);
            
            AddComponent(entity, new PhysicsCollider
            {
                Value = capsule
            });
            // The default index (0) places the collider in the main physics world. The player
            // health baker does not add this component.
            AddSharedComponent(entity, new PhysicsWorldIndex());
        }
    }
}
