/*
 * Applies the server's boarding and exit confirmations to the local player, running only in client
 * worlds. Each update it consumes every ConfirmEnterShipRpc entity. On enter, it drops the
 * matching ShipEnterPositionRpc and binds the ship with the same ShipID to ShipController. It then
 * seats the player at the ship's rotated seat offset, switches BoardingSystem to ship controls and
 * fills in BoardingState. On exit, it takes the matching ShipExitPositionRpc position, notifies
 * ShipController, moves the player there, restores BoardingSystem and removes BoardingState.
 */
using Unity.Entities;
using Unity.NetCode;
using Unity.Transforms;
using Unity.Collections;
using Unity.Mathematics;
using UnityEngine;

[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class ShipEnterConfirmationSystem : SystemBase
{
    protected override void OnUpdate()
    {
        var em = EntityManager;

        using var query = em.CreateEntityQuery(
            ComponentType.ReadWrite<ConfirmEnterShipRpc>());

        // Nothing to do until a confirmation arrives; returning here skips the array allocations
        // on idle frames.
        if (query.IsEmptyIgnoreFilter)
            return;

        // Both arrays are copies taken in the same query order, so index i pairs an entity with
        // its component, and destroying entities inside the loop doesn't shift the indices.
        using var rpcs = query.ToEntityArray(Allocator.Temp);
        using var rpcComponents = query.ToComponentDataArray<ConfirmEnterShipRpc>(Allocator.Temp);

        for (int i = 0; i < rpcs.Length; i++)
        {
            var rpc = rpcComponents[i];

            // ✅ ENTER CONFIRMATION
            if (rpc.Entered)
            {
                // Găsește entitatea de poziție înainte
                Entity targetPositionEntity = Entity.Null;
                // Once boarding is confirmed, the ShipEnterPositionRpc for this ship is removed;
                // only the first one with a matching ShipID is destroyed and any others stay.
                using var prevQuery = em.CreateEntityQuery(ComponentType.ReadOnly<ShipEnterPositionRpc>());
                using (var prevPosEntities = prevQuery.ToEntityArray(Allocator.Temp))
                using (var prevPosData = prevQuery.ToComponentDataArray<ShipEnterPositionRpc>(Allocator.Temp))
                {
                    for (int j = 0; j < prevPosEntities.Length; j++)
                    {
                        if (prevPosData[j].ShipID == rpc.ShipID)
                        {
                            targetPositionEntity = prevPosEntities[j];
                            break;
                        }
                    }
                }
                
                if (targetPositionEntity != Entity.Null)
                {
                    em.DestroyEntity(targetPositionEntity);
                }
                
                Debug.Log($"[ShipEnterConfirmationSystem] ✅ Server confirmed enter ShipID: {rpc.ShipID}");
                
                // Lookups below use this system's own world, as GetLocalPlayerEntity does.
                var entityManager = World.EntityManager;

                using var clientQuery = entityManager.CreateEntityQuery(
                    ComponentType.ReadOnly<ShipOwner>());

                using var entities = clientQuery.ToEntityArray(Allocator.Temp);
                using var owners = clientQuery.ToComponentDataArray<ShipOwner>(Allocator.Temp);

                // Looked up once here so the branch can bail out early; the same lookup repeats
                // for the matching ship below.
                var localPlayerEntity = GetLocalPlayerEntity();

                if (localPlayerEntity == Entity.Null)
                {
                    Debug.LogWarning("[ShipEnterConfirmationSystem] ❌ Local player entity not found!");
                    // Moving to the next confirmation also skips the destroy at the end of the
                    // loop, so this RPC entity stays and is processed again on the next update.
                    continue;
                }

                for (int j = 0; j < entities.Length; j++)
                {
                    var owner = owners[j];
                    // Ships are matched by the ShipOwner.ShipID carried in the RPC; the break at
                    // the end stops the search after the first match.
                    if (owner.ShipID != rpc.ShipID)
                        continue;
                    var playerEntity = GetLocalPlayerEntity();
                    // Gives the ship to ShipController, which starts sending input from its next
                    // Update.
                    Object.FindFirstObjectByType<ShipController>()
                        .SetShipEntity(entities[j], playerEntity);

                    // 1️⃣ TELEPORTĂ JUCĂTORUL
                    if (entityManager.Exists(localPlayerEntity))
                    {
                        var playerTransform = entityManager.GetComponentData<LocalTransform>(localPlayerEntity);
                        
                        var offset = ShipServerSystem.SeatOffset;
                        var shipTransform = entityManager.GetComponentData<LocalTransform>(entities[j]);
                        // The seat position is the ship position plus the seat offset rotated by
                        // the ship's rotation; e.g. a ship at (10,0,0) turned 90° about Y rotates
                        // offset (0,1,2) to (2,1,0), placing the player at (12,1,0) with the
                        // ship's heading.
                        var rotatedOffset = math.mul(shipTransform.Rotation, offset);
                        playerTransform.Position = shipTransform.Position + rotatedOffset;
                        playerTransform.Rotation = shipTransform.Rotation;

                        entityManager.SetComponentData(localPlayerEntity, playerTransform);
                        Debug.Log($"[ShipEnterConfirmationSystem] 📍 Player teleported to: {playerTransform.Position}");
                        
                        // ✅ Dezactivează PlayerMove pentru jucătorul local
                        var ghostOwner = entityManager.GetComponentData<GhostOwner>(localPlayerEntity);
                        if (ghostOwner.NetworkId == ShipController.GetLocalNetworkId(entityManager))
                        {
                            if (BoardingSystem.LocalInstance != null)
                            {
                                // isOnShip and the ship controls are switched back in the exit
                                // branch below.
                                BoardingSystem.LocalInstance.isOnShip = true;
                                BoardingSystem.LocalInstance.ShowShipControls(true);
                                Debug.Log($"[ShipEnterConfirmationSystem] ✅ PlayerMove deactivated for local player");
                            }
                        }
                    }

                    // 2️⃣ ACTIVEAZĂ CONTROL NAVĂ PENTRU JUCĂTORUL LOCAL
                    if (playerEntity != Entity.Null && 
                        entityManager.HasComponent<BoardingState>(playerEntity))
                    {
                        // IsControlling is stored as 1 rather than as a bool; ShipEntity is the
                        // same client-world ship handle just passed to ShipController.
                        var boardingState = entityManager.GetComponentData<BoardingState>(playerEntity);
                        boardingState.IsControlling = 1;
                        boardingState.ShipEntity = entities[j];
                        entityManager.SetComponentData(playerEntity, boardingState);
                        
                        Debug.Log($"[ShipEnterConfirmationSystem] ✅ BoardingState updated for local player");
                    }

                    break;
                }
            }
            // ✅ EXIT CONFIRMATION - WITH POSITION RECEIVED FROM SERVER
            else if (!rpc.Entered)
            {
                Debug.Log($"[ShipEnterConfirmationSystem] ✅ Server confirmed exit ShipID: {rpc.ShipID}");
                
                var entityManager = World.EntityManager;
                
                // ✅ CĂUTĂ POZIȚIA DE LA SERVER (dacă există)
                bool positionFound = false;
                // Stays at the origin if no matching position RPC is found, and that zero vector
                // is then used for both the controller and the teleport.
                Vector3 exactPosition = Vector3.zero;
                
                using var positionQuery = entityManager.CreateEntityQuery(
                    ComponentType.ReadOnly<ShipExitPositionRpc>());
                
                using var positionEntities = positionQuery.ToEntityArray(Allocator.Temp);
                using var positionData = positionQuery.ToComponentDataArray<ShipExitPositionRpc>(Allocator.Temp);

                for (int p = 0; p < positionEntities.Length; p++)
                {
                    var posRpc = positionData[p];
                    // The first ShipExitPositionRpc with this ShipID is consumed and destroyed;
                    // exit positions for other ships are left for their own confirmations.
                    if (posRpc.ShipID == rpc.ShipID)
                    {
                        exactPosition = posRpc.ExitPosition;
                        positionFound = true;
                        
                        // ✅ DISTRUGE ENTITATEA TEMPORARĂ DUPĂ CE AM EXTRAS DATELE
                        entityManager.DestroyEntity(positionEntities[p]);
                        
                        Debug.Log($"[ShipEnterConfirmationSystem] 📍 Received exit position from server: {exactPosition}");
                        break;
                    }
                }
                
                if (!positionFound)
                {
                    Debug.LogWarning($"[ShipEnterConfirmationSystem] ⚠️ No position received from server, using fallback");
                }

                // 1️⃣ RESTAUREAZĂ CONTROL SCRIPT
                var controller = Object.FindFirstObjectByType<ShipController>();
                if (controller != null)
                {
                    // ✅ Trimite poziția către controller
                    controller.OnExitConfirmed(exactPosition);
                }

                // 2️⃣ RESTAUREAZĂ PlayerMove
                if (BoardingSystem.LocalInstance != null)
                {
                    var playerEntity = GetLocalPlayerEntity();
                    if (playerEntity != Entity.Null && entityManager.Exists(playerEntity))
                    {
                        // ✅ TELEPORTEAZĂ JUCĂTORUL LA POZIȚIA EXACTĂ DE LA SERVER
                        var playerTransform = entityManager.GetComponentData<LocalTransform>(playerEntity);
                        playerTransform.Position = exactPosition;
                        // Rotation is reset to identity, dropping the ship heading copied onto the
                        // player on entry.
                        playerTransform.Rotation = quaternion.identity;
                        entityManager.SetComponentData(playerEntity, playerTransform);
                        
                        // ✅ RESTAUREAZĂ PlayerMove
                        BoardingSystem.LocalInstance.isOnShip = false;
                        BoardingSystem.LocalInstance.ShowShipControls(false);
                        
                        Debug.Log($"[ShipEnterConfirmationSystem] ✅ Player exited to position: {exactPosition}");
                    }
                }
                
                // 3️⃣ Șterge BoardingState
                var localPlayerEntity = GetLocalPlayerEntity();
                if (localPlayerEntity != Entity.Null)
                {
                    if (entityManager.HasComponent<BoardingState>(localPlayerEntity))
                    {
                        // The component is removed rather than zeroed, so the enter branch updates
                        // BoardingState only if something adds it back; its HasComponent check
                        // skips it otherwise.
                        entityManager.RemoveComponent<BoardingState>(localPlayerEntity);
                        Debug.Log($"[ShipEnterConfirmationSystem] ✅ BoardingState removed");
                    }
                }
            }

            // Each handled confirmation is destroyed so it is applied only once.
            em.DestroyEntity(rpcs[i]);
        }
    }
    
    /// <summary>
    /// Uses the same NetworkId lookup as ShipController.GetLocalNetworkId, then takes the first
    /// entity in query order that has GhostOwner and LocalTransform and is owned by that id. Unlike
    /// ShipController.FindPlayerEntity, it does not require CharacterSelectionData. Every query and
    /// array is disposed by hand before returning.
    /// </summary>
    private Entity GetLocalPlayerEntity()
    {
        var entityManager = EntityManager;

        var networkIdQuery = entityManager.CreateEntityQuery(typeof(NetworkId));
        // Returns null instead of calling GetSingleton when the client has no connection entity
        // yet.
        if (networkIdQuery.IsEmptyIgnoreFilter)
        {
            networkIdQuery.Dispose();
            return Entity.Null;
        }

        var localNetworkId = networkIdQuery.GetSingleton<NetworkId>().Value;
        networkIdQuery.Dispose();

        var ghostQuery = entityManager.CreateEntityQuery(
            typeof(GhostOwner),
            typeof(LocalTransform)
        );

        var entities = ghostQuery.ToEntityArray(Allocator.Temp);
        var ghostOwners = ghostQuery.ToComponentDataArray<GhostOwner>(Allocator.Temp);

        var result = Entity.Null;
        for (int i = 0; i < entities.Length; i++)
        {
            if (ghostOwners[i].NetworkId == localNetworkId)
            {
                result = entities[i];
                break;
            }
        }

        entities.Dispose();
        ghostOwners.Dispose();
        ghostQuery.Dispose();

        return result;
    }
}
