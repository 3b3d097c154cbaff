/*
 * Server-only system that destroys each entity with GhostOwner and PlayerVisualData whose owning
 * NetworkId matches no connection still marked in game.
 */
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;

[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial struct ServerCleanupSystem : ISystem
{
    public void OnUpdate(ref SystemState state)
    {
        var ecb = new EntityCommandBuffer(Unity.Collections.Allocator.Temp);

        foreach (var (ownerRef, visualData, entity) in SystemAPI.Query<RefRO<GhostOwner>, RefRO<PlayerVisualData>>().WithEntityAccess())
        {
            bool ownerStillExists = false;
            // Every player entity rescans all in-game connections.
            foreach (var (networkIdRef, _) in SystemAPI.Query<RefRO<NetworkId>>().WithAll<NetworkStreamInGame>().WithEntityAccess())
            {
                if (networkIdRef.ValueRO.Value == ownerRef.ValueRO.NetworkId)
                {
                    ownerStillExists = true;
                    break;
                }
            }

            if (!ownerStillExists)
            {
                Debug.Log($"Cleaning up player {ownerRef.ValueRO.NetworkId}");
                ecb.DestroyEntity(entity);
            }
        }
        
        // Destruction is recorded and played back after both queries finish, because destroying
        // entities mid-iteration is a structural change.
        ecb.Playback(state.EntityManager);
        ecb.Dispose();
    }
}
