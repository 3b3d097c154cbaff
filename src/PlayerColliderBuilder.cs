/*
 * Turns a PlayerCapsuleConfig into a Unity Physics capsule collider blob with the default
 * collision filter. A null config is logged and yields a Null reference, and the caller must
 * dispose any created blob.
 */
using Unity.Entities;
using Unity.Mathematics;
using Unity.Physics;
using UnityEngine;
using RaycastHit = Unity.Physics.RaycastHit;
using Collider = Unity.Physics.Collider;
using CapsuleCollider = Unity.Physics.CapsuleCollider;

public static class PlayerColliderBuilder
{
    public static BlobAssetReference<Collider> Create(PlayerCapsuleConfig cfg)
    {
        if (cfg == null)
        {
            Debug.LogError("[PlayerColliderBuilder] PlayerCapsuleConfig is null!");
            return BlobAssetReference<Collider>.Null;
        }

        // The vertices are centred vertically on yOffset. With the defaults (height 2, yOffset 1),
        // the vertices sit at y=0 and y=2 with radius 0.5.
        var geo = new CapsuleGeometry
        {
            Radius = cfg.radius,
            Vertex0 = new float3(0, -cfg.height * 0.5f + cfg.yOffset, 0),
            Vertex1 = new float3(0, cfg.height * 0.5f + cfg.yOffset, 0)
        };

        return CapsuleCollider.Create(geo, CollisionFilter.Default);
    }
}
