using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Physics;
using Unity.Transforms;
using UnityEngine;

/// <summary>
/// Server side of the shipyard and of boarding: purchase, sale, the ship list, enter, exit and ship
/// input. The player is the sender's CommandTarget; a ship is the one whose ShipOwner names that
/// character and the ShipID asked for. Prices come from ShipDatabase, never from the client.
/// </summary>
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
[UpdateInGroup(typeof(SimulationSystemGroup))]
public partial struct ShipServerSystem : ISystem
{
    /// <summary>
    /// A purchase is refused at 4 owned ships, and the ship list carries at most 4 (Ship0 to
    /// Ship3).
    /// </summary>
    const int MaxShips = 4;
    // Where a boarded player sits in the ship's space, as ShipEnterConfirmationSystem places it.
    internal static readonly float3 SeatOffset = new float3(2f, 1f, 0f);

    public void OnUpdate(ref SystemState state)
    {
        // Buy, sell and list changes wait in this buffer until playback at the end of the update.
        var ecb = new EntityCommandBuffer(Allocator.Temp);
        var em = state.EntityManager;
        var db = state.World.GetExistingSystemManaged<PlayerDatabaseSystem>();

        foreach (var (rpc, request, entity) in
            SystemAPI.Query<RefRO<PurchaseShipRequest>, RefRO<ReceiveRpcCommandRequest>>().WithEntityAccess())
        {
            // Every request is consumed, even when it is refused or invalid.
            ecb.DestroyEntity(entity);
            var player = Sender(request.ValueRO.SourceConnection, ref state);
            // An unknown ShipID or a missing database ignores the request.
            var ship = ShipDatabase.Instance?.GetShipByID(rpc.ValueRO.ShipID.ToString());
            if (player == Entity.Null || ship == null) continue;
            var selection = em.GetComponentData<CharacterSelectionData>(player);
            // The fleet size is checked first, so a full fleet is refused before any credits are
            // spent.
            if (db.GetPlayerShips(selection.AccountId).Length >= MaxShips ||
                !PlayerInventorySystem.SpendCredits(player, ship.buyPrice, ref state))
            {
                Debug.Log($"[ShipServer] Purchase of {ship.shipID} refused for {selection.CharacterName}");
                continue;
            }
            // The ship is recorded only after payment succeeds, then the lowered credits are
            // saved.
            db.AddShipToPlayer(selection.AccountId, rpc.ValueRO.ShipID);
            SaveCredits(db, player, selection.AccountId, ref state);
            // The spawn request appears at playback.
            ecb.AddComponent(ecb.CreateEntity(), new SpawnShipRequest
            {
                ShipID = rpc.ValueRO.ShipID,
                OwnerNetworkId = em.GetComponentData<NetworkId>(request.ValueRO.SourceConnection).Value,
                OwnerCharName = selection.CharacterName
            });
            Debug.Log($"[ShipServer] {selection.CharacterName} bought {ship.shipID} for {ship.buyPrice}");
        }

        foreach (var (rpc, request, entity) in
            SystemAPI.Query<RefRO<SellShipRequest>, RefRO<ReceiveRpcCommandRequest>>().WithEntityAccess())
        {
            ecb.DestroyEntity(entity);
            var player = Sender(request.ValueRO.SourceConnection, ref state);
            var ship = ShipDatabase.Instance?.GetShipByID(rpc.ValueRO.ShipID.ToString());
            if (player == Entity.Null || ship == null) continue;
            var selection = em.GetComponentData<CharacterSelectionData>(player);
            // Removal comes first, so a ship not owned pays nothing.
            if (!db.RemoveShipFromPlayer(selection.AccountId, rpc.ValueRO.ShipID))
            {
                Debug.Log($"[ShipServer] {selection.CharacterName} does not own {ship.shipID}");
                continue;
            }
            PlayerInventorySystem.AddCredits(player, ship.sellPrice, ref state);
            SaveCredits(db, player, selection.AccountId, ref state);
            // A ship with no spawned entity is still sold; the entity is destroyed only when
            // found.
            var shipEntity = OwnedShip(selection.CharacterName, rpc.ValueRO.ShipID, ref state);
            if (shipEntity != Entity.Null) ecb.DestroyEntity(shipEntity);
            Debug.Log($"[ShipServer] {selection.CharacterName} sold {ship.shipID} for {ship.sellPrice}");
        }

        foreach (var (request, entity) in
            SystemAPI.Query<RefRO<ReceiveRpcCommandRequest>>().WithAll<RequestShipDataRpc>().WithEntityAccess())
        {
            ecb.DestroyEntity(entity);
            var player = Sender(request.ValueRO.SourceConnection, ref state);
            if (player == Entity.Null) continue;
            var ships = db.GetPlayerShips(em.GetComponentData<CharacterSelectionData>(player).AccountId);
            // Count is capped at 4: with 5 ships, Count is 4 and the fifth is not sent.
            var response = new ShipDataResponseRpc { Count = math.min(ships.Length, MaxShips) };
            if (ships.Length > 0) response.Ship0 = ships[0];
            if (ships.Length > 1) response.Ship1 = ships[1];
            if (ships.Length > 2) response.Ship2 = ships[2];
            if (ships.Length > 3) response.Ship3 = ships[3];
            Send(ecb, request.ValueRO.SourceConnection, response);
        }

        // Enter and exit change IsInShip at once, so a second request in the same update (F is read
        // by both BoardingSystem and ShipController) finds the player already in or out.
        var enters = SystemAPI.QueryBuilder().WithAll<RequestEnterShipRpc, ReceiveRpcCommandRequest>().Build().ToEntityArray(Allocator.Temp);
        // Enter and exit change entities directly. The requests are copied to an array first,
        // because structural changes are not allowed while a query is being iterated.
        foreach (var entity in enters)
        {
            var shipID = em.GetComponentData<RequestEnterShipRpc>(entity).ShipID;
            var connection = em.GetComponentData<ReceiveRpcCommandRequest>(entity).SourceConnection;
            em.DestroyEntity(entity);
            var player = Sender(connection, ref state);
            // A player already aboard is ignored.
            if (player == Entity.Null || em.HasComponent<IsInShip>(player)) continue;
            var shipEntity = OwnedShip(em.GetComponentData<CharacterSelectionData>(player).CharacterName, shipID, ref state);
            if (shipEntity == Entity.Null) continue;
            var shipTransform = em.GetComponentData<LocalTransform>(shipEntity);
            // The seat is rotated with the ship. For a ship at (10, 0, 0), unrotated gives (12, 1,
            // 0); turned 90° about y gives (10, 1, -2).
            var seat = shipTransform.Position + math.mul(shipTransform.Rotation, SeatOffset);
            em.SetComponentData(player, LocalTransform.FromPositionRotation(seat, shipTransform.Rotation));
            // Seated, the player keeps no walking speed: no movement input comes while piloting.
            if (em.HasComponent<PhysicsVelocity>(player)) em.SetComponentData(player, new PhysicsVelocity());
            // The offset is stored so the exit uses the same seat as the entry.
            em.AddComponentData(player, new IsInShip { ShipEntity = shipEntity, LocalOffset = SeatOffset });
            // Both replies go out at playback, after the player's state has already changed.
            Send(ecb, connection, new ShipEnterPositionRpc { ShipID = shipID });
            Send(ecb, connection, new ConfirmEnterShipRpc { ShipID = shipID, Position = seat, Entered = true });
            Debug.Log($"[ShipServer] Player {player} entered {shipID}");
        }

        var exits = SystemAPI.QueryBuilder().WithAll<RequestExitShipRpc, ReceiveRpcCommandRequest>().Build().ToEntityArray(Allocator.Temp);
        foreach (var entity in exits)
        {
            var shipID = em.GetComponentData<RequestExitShipRpc>(entity).ShipID;
            var connection = em.GetComponentData<ReceiveRpcCommandRequest>(entity).SourceConnection;
            em.DestroyEntity(entity);
            var player = Sender(connection, ref state);
            if (player == Entity.Null || !em.HasComponent<IsInShip>(player)) continue;
            var shipEntity = OwnedShip(em.GetComponentData<CharacterSelectionData>(player).CharacterName, shipID, ref state);
            if (shipEntity == Entity.Null) continue;
            // The exit is the seat: the player stands up where the ship carried it.
            var shipTransform = em.GetComponentData<LocalTransform>(shipEntity);
            // The ship's current transform is used, since the ship may have moved since boarding.
            var exit = shipTransform.Position + math.mul(shipTransform.Rotation, em.GetComponentData<IsInShip>(player).LocalOffset);
            // FromPosition drops the ship's rotation: the player stands upright with identity
            // rotation and scale 1.
            em.SetComponentData(player, LocalTransform.FromPosition(exit));
            em.RemoveComponent<IsInShip>(player);
            Send(ecb, connection, new ShipExitPositionRpc { ShipID = shipID, ExitPosition = exit });
            // The same confirmation type with Entered false confirms the exit.
            Send(ecb, connection, new ConfirmEnterShipRpc { ShipID = shipID, Position = exit, Entered = false });
            Debug.Log($"[ShipServer] Player {player} left {shipID} at {exit}");
        }

        foreach (var (rpc, request, entity) in
            SystemAPI.Query<RefRO<ShipInputRpc>, RefRO<ReceiveRpcCommandRequest>>().WithEntityAccess())
        {
            ecb.DestroyEntity(entity);
            var player = Sender(request.ValueRO.SourceConnection, ref state);
            if (player == Entity.Null) continue;
            var shipEntity = OwnedShip(em.GetComponentData<CharacterSelectionData>(player).CharacterName, rpc.ValueRO.ShipID, ref state);
            if (shipEntity == Entity.Null) continue;
            // Each input replaces the last one; only the sender's own ship can be steered.
            em.SetComponentData(shipEntity, new ShipInput { Throttle = rpc.ValueRO.Throttle, Yaw = rpc.ValueRO.Yaw, Lift = rpc.ValueRO.Lift });
        }

        // Played back after every loop: consumed requests are destroyed, replies sent and spawn
        // requests created.
        ecb.Playback(em);
        ecb.Dispose();
    }

    /// <summary>The character of the connection a request arrived on, or Entity.Null.</summary>
    internal static Entity Sender(Entity connection, ref SystemState state)
    {
        var em = state.EntityManager;
        // The connection may be gone or may have no command target yet.
        if (!em.Exists(connection) || !em.HasComponent<CommandTarget>(connection))
            return Entity.Null;
        var player = em.GetComponentData<CommandTarget>(connection).targetEntity;
        // Requests from a connection whose target is not a selected character are ignored.
        return player != Entity.Null && em.Exists(player) && em.HasComponent<CharacterSelectionData>(player) ? player : Entity.Null;
    }

    internal static Entity OwnedShip(FixedString64Bytes owner, FixedString64Bytes shipID, ref SystemState state)
    {
        // A ship is identified by owner character name and ShipID; the first match is returned.
        foreach (var (ship, entity) in SystemAPI.Query<RefRO<ShipOwner>>().WithAll<Ship>().WithEntityAccess())
            if (ship.ValueRO.OwnerCharName.Equals(owner) && ship.ValueRO.ShipID.Equals(shipID))
                return entity;
        return Entity.Null;
    }

    static void SaveCredits(PlayerDatabaseSystem db, Entity player, FixedString64Bytes accountId, ref SystemState state)
    {
        // Saves the current credits with every mineral amount.
        var credits = state.EntityManager.GetComponentData<PlayerInventoryData>(player).Credits;
        var m = state.EntityManager.GetComponentData<PlayerMinerals>(player);
        db.UpdatePlayerResources(accountId, credits, m.Iron, m.Copper, m.Gold, m.Crystal, m.Diamond, m.Emerald, m.Uranium, m.Titanium);
    }

    /// <summary>
    /// Creates a request entity targeting only the given connection.
    /// </summary>
    static void Send<T>(EntityCommandBuffer ecb, Entity connection, T rpc) where T : unmanaged, IRpcCommand
    {
        var e = ecb.CreateEntity();
        ecb.AddComponent(e, rpc);
        ecb.AddComponent(e, new SendRpcCommandRequest { TargetConnection = connection });
    }
}
