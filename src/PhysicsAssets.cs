/*
 * Holds one shared player capsule collider blob in a static field. Init disposes any existing blob
 * before building a new one, and Dispose frees it.
 */
using Unity.Entities;
using Unity.Physics;

public static class PhysicsAssets
{
    public static BlobAssetReference<Collider> PlayerCollider;

    // Call once on client (and later on server)
    public static void Init(PlayerCapsuleConfig cfg)
    {
        if (PlayerCollider.IsCreated) PlayerCollider.Dispose();
        PlayerCollider = PlayerColliderBuilder.Create(cfg);
    }

    public static void Dispose()
    {
        if (PlayerCollider.IsCreated) PlayerCollider.Dispose();
    }
}
