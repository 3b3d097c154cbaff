/*
 * Builds a player collider through PlayerColliderBuilder. A null config is logged under this
 * class's tag and returns BlobAssetReference.Null, and the caller owns any blob returned.
 */
using Unity.Entities;
using Unity.Physics;
using UnityEngine;
using Collider = Unity.Physics.Collider;

public static class PhysicsBootstrap
{
    public static BlobAssetReference<Collider> CreatePlayerCollider(PlayerCapsuleConfig cfg)
    {
        if (cfg == null)
        {
            Debug.LogError("[PhysicsBootstrap] PlayerCapsuleConfig is null!");
            return BlobAssetReference<Collider>.Null;
        }
        return PlayerColliderBuilder.Create(cfg);
    }
}
