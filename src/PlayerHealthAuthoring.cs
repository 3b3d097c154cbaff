/*
 * Bakes a player with 100 of 100 health, not dead, and a capsule physics collider for raycast hits
 * during combat. The capsule is built from a center height, a total segment height and a radius.
 * The collider blob is registered with the baker.
 */
using Unity.Entities;
using Unity.Collections;
using Unity.Mathematics;
using Unity.Physics;
using UnityEngine;
using Unity.Transforms;

public class PlayerHealthAuthoring : MonoBehaviour
{
    class Baker : Baker<PlayerHealthAuthoring>
    {
        public override void Bake(PlayerHealthAuthoring authoring)
        {
            Entity entity = GetEntity(TransformUsageFlags.Dynamic);

            AddComponent(entity, new PlayerHealth
            {
                MaxHealth = 100f,
                CurrentHealth = 100f,
                IsDead = 0
            });

            // Ajouter un collider pour la détection par raycast lors des combats
            float radius = 0.5f;
            float height = 2.0f;
            // Center 1.5 with height 2 puts the segment ends at y 0.5 and 2.5. With radius 0.5,
            // the capsule covers 0 to 3.0 above the entity's origin.
            float center = 1.5f;

            var capsule = Unity.Physics.CapsuleCollider.Create(new CapsuleGeometry
            {
                Vertex0 = new float3(0f, center - height / 2f, 0f),
                Vertex1 = new float3(0f, center + height / 2f, 0f),
                Radius = radius
            }, CollisionFilter.Default);
            
            Unity.Entities.Hash128 colliderHash;
            AddBlobAsset(ref capsule, out colliderHash);
            
            AddComponent(entity, new PhysicsCollider
            {
                Value = capsule
            });
        }
    }
}
