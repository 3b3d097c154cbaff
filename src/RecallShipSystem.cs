/*
 * Handles ship recall requests on the server. Each request is consumed, then checked against the
 * account's ship list from PlayerDatabaseSystem. If the ship is not out, a SpawnShipRequest is
 * queued; otherwise the existing ship entity is teleported. ShipServerSystem finds the sender and
 * the ship entity. Entity creation and destruction go through a command buffer that is played back
 * after the loop.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;

/// <summary>
/// Server-side system that handles ship recall requests
/// </summary>
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
[UpdateInGroup(typeof(SimulationSystemGroup))]
public partial struct RecallShipSystem : ISystem
{
    /// <summary>
    /// An owned ship that is out moves to the landing pad nearest its owner; one that is not out is
    /// spawned there through ShipSpawnSystem. The player is the sender's CommandTarget.
    /// </summary>
    public void OnUpdate(ref SystemState state)
    {
        // Creation and destruction are recorded rather than done at once, because structural
        // changes would invalidate the running query; the buffer is played back once after the
        // loop.
        var ecb = new EntityCommandBuffer(Allocator.Temp);
        var em = state.EntityManager;
        var db = state.World.GetExistingSystemManaged<PlayerDatabaseSystem>();

        foreach (var (rpc, request, entity) in
            SystemAPI.Query<RefRO<RecallShipRequest>, RefRO<ReceiveRpcCommandRequest>>().WithEntityAccess())
        {
            // Destroyed before any check, so rejected requests are also consumed and are not
            // handled again next frame.
            ecb.DestroyEntity(entity);
            var connection = request.ValueRO.SourceConnection;
            var player = ShipServerSystem.Sender(connection, ref state);
            if (player == Entity.Null) continue;

            var selection = em.GetComponentData<CharacterSelectionData>(player);
            var owned = db.GetPlayerShips(selection.AccountId);
            bool owns = false;
            // Scans the whole list; owns ends true if any entry matches.
            for (int i = 0; i < owned.Length; i++) owns |= owned[i].Equals(rpc.ValueRO.ShipID);
            if (!owns) continue;

            var ship = ShipServerSystem.OwnedShip(selection.CharacterName, rpc.ValueRO.ShipID, ref state);
            if (ship == Entity.Null)
            {
                ecb.AddComponent(ecb.CreateEntity(), new SpawnShipRequest
                {
                    ShipID = rpc.ValueRO.ShipID,
                    OwnerNetworkId = em.GetComponentData<NetworkId>(connection).Value,
                    OwnerCharName = selection.CharacterName
                });
                Debug.Log($"[RecallShip] {rpc.ValueRO.ShipID} spawned for {selection.CharacterName}");
                continue;
            }

            float3 playerPos = em.GetComponentData<LocalTransform>(player).Position;
            float closest = float.MaxValue;
            foreach (var pad in SystemAPI.Query<RefRO<LocalToWorld>>().WithAll<LandingPadSpawnPoint>())
            {
                // Squared distances are enough for ranking. The ship is moved at every new
                // minimum, so with pads at 25, 9 and 16 it ends at the pad at 9. With no pads it
                // stays where it is.
                float distSq = math.distancesq(playerPos, pad.ValueRO.Position);
                if (distSq >= closest) continue;
                closest = distSq;
                em.SetComponentData(ship, LocalTransform.FromPosition(pad.ValueRO.Position));
            }
            Debug.Log($"[RecallShip] {rpc.ValueRO.ShipID} of {selection.CharacterName} back at the landing pad");
        }

        ecb.Playback(em);
        ecb.Dispose();
    }
}
