/*
 * Runs in the server world to handle admin command RPCs sent by clients. For each request it
 * checks that the sending connection has both an authenticated-account component and an
 * admin-authorization component. It then checks that the character the connection commands is
 * ghost-owned by that connection's network id, and only then looks up players by character name
 * and moves them. Moving a player writes the transform directly and resets its velocity,
 * grounding, jump and animation components where present. RPC destruction and reply creation go
 * through one temporary command buffer that is played back once the loop has finished.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Physics;
using Unity.Transforms;
using UnityEngine;

[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
[UpdateInGroup(typeof(SimulationSystemGroup))]
public partial class AdminCommandSystem : SystemBase
{
    /// <summary>
    /// Matches entities that have a ghost owner, character selection data and a local transform.
    /// FindPlayer and BringAll both scan it, so an entity missing any of the three can never be
    /// found or brought.
    /// </summary>
    private EntityQuery _playerQuery;

    [UnityEngine.Scripting.Preserve]
    protected override void OnCreate()
    {
        _playerQuery = GetEntityQuery(
            ComponentType.ReadOnly<GhostOwner>(),
            ComponentType.ReadOnly<CharacterSelectionData>(),
            ComponentType.ReadWrite<LocalTransform>()
        );
    }

    [UnityEngine.Scripting.Preserve]
    protected override void OnUpdate()
    {
        // The buffer is temporary and lives only for this update. Destroying RPC entities and
        // creating reply entities are structural changes, so they are deferred here instead of
        // being made while SystemAPI.Query is being iterated.
        EntityCommandBuffer ecb =
            new EntityCommandBuffer(
                Allocator.Temp);

        foreach (var (
            rpc,
            request,
            entity)
            in SystemAPI
                .Query<
                    RefRO<AdminCommandRpc>,
                    RefRO<ReceiveRpcCommandRequest>>()
                .WithEntityAccess())
        {
            Debug.Log(
                $"[ADMIN SERVER] " +
                $"RPC RECEIVED | " +
                $"Command: {rpc.ValueRO.Command} | " +
                $"Target: {rpc.ValueRO.TargetName}");

            // An already consumed request is skipped. It is neither destroyed nor answered.
            if (request.ValueRO.IsConsumed)
            {
                Debug.Log(
                    "[ADMIN SERVER] RPC already consumed.");

                continue;
            }

            Entity connection =
                request.ValueRO.SourceConnection;

            // A request whose source connection is null or gone has nowhere to send a reply, so it
            // is dropped without a result.
            if (connection == Entity.Null
                || !EntityManager.Exists(connection))
            {
                ecb.DestroyEntity(entity);

                continue;
            }

            bool hasAccount =
                EntityManager.HasComponent<AuthenticatedAccount>(
                    connection);

            bool hasAdmin =
                EntityManager.HasComponent<AdminAuthorization>(
                    connection);

            Debug.Log(
                $"[ADMIN SERVER] " +
                $"Authentication: {hasAccount} | " +
                $"Admin authorization: {hasAdmin}");

            // Both components must sit on the connection entity. If either is missing, the client
            // gets an "Unauthorized." reply and the RPC is destroyed.
            if (!hasAccount || !hasAdmin)
            {
                Debug.LogWarning(
                    "[ADMIN SERVER] UNAUTHORIZED COMMAND REJECTED!");

                SendResult(
                    ecb,
                    connection,
                    false,
                    "Unauthorized.");

                ecb.DestroyEntity(entity);

                continue;
            }

            Debug.Log(
                "[ADMIN SERVER] Authorization passed.");

            // CommandTarget supplies the admin's character and NetworkId supplies the id to check
            // ownership against. Without either, no command can run.
            if (!EntityManager.HasComponent<CommandTarget>(connection)
                || !EntityManager.HasComponent<NetworkId>(connection))
            {
                SendResult(
                    ecb,
                    connection,
                    false,
                    "Player not found.");
                ecb.DestroyEntity(entity);

                continue;
            }

            // Existing character owned by this connection.
            Entity adminPlayer =
                EntityManager
                    .GetComponentData<CommandTarget>(connection)
                    .targetEntity;

            int adminNetworkId =
                EntityManager
                    .GetComponentData<NetworkId>(connection)
                    .Value;

            // This rejects a connection whose command target points at a character ghost-owned by
            // a different network id.
            if (!IsOwnedBy(
                    adminPlayer,
                    adminNetworkId))
            {
                SendResult(
                    ecb,
                    connection,
                    false,
                    "Invalid player ownership.");
                ecb.DestroyEntity(entity);

                continue;
            }

            Debug.Log(
                "[ADMIN SERVER] Admin player ownership verified.");

            // The fixed string is converted to a managed string and trimmed, so stray spaces do
            // not break the name match in FindPlayer.
            string targetName =
                rpc.ValueRO.TargetName
                    .ToString()
                    .Trim();

            // These defaults stand when the command value matches no case, giving a failed
            // "Unknown command." reply.
            bool success = false;
            string message =
                "Unknown command.";

            switch (rpc.ValueRO.Command)
            {
                case AdminCommandType.TeleportToPlayer:

                    success =
                        TeleportToPlayer(
                            adminPlayer,
                            targetName);

                    message =
                        success
                            ? "Teleported to player."
                            : "Target player not found.";

                    break;

                case AdminCommandType.BringPlayer:

                    success =
                        BringPlayer(
                            adminPlayer,
                            targetName);

                    message =
                        success
                            ? "Player brought to you."
                            : "Target player not found.";

                    break;

                case AdminCommandType.BringAll:

                    // The count excludes the admin. The command reports success even when nobody
                    // was moved.
                    int transferred =
                        BringAll(adminPlayer);

                    success = true;

                    message =
                        $"Brought {transferred} players.";

                    break;
            }

            // Every request that got past the ownership check receives exactly one result,
            // followed by destruction of its RPC entity.
            SendResult(
                ecb,
                connection,
                success,
                message);

            ecb.DestroyEntity(entity);
        }

        // The queued RPC destructions and reply entities only take effect here, after the loop.
        ecb.Playback(EntityManager);
        ecb.Dispose();
    }

    /// <summary>
    /// Returns false for a null entity, a destroyed entity or one without GhostOwner. This avoids
    /// GetComponentData being called on a missing component.
    /// </summary>
    private bool IsOwnedBy(
    Entity player,
    int networkId)
    {
        if (player != Entity.Null
            && EntityManager.Exists(player)
            && EntityManager.HasComponent<GhostOwner>(player))
        {
            return EntityManager
                .GetComponentData<GhostOwner>(player)
                .NetworkId == networkId;
        }

        return false;
    }

    /// <summary>
    /// Blank or whitespace names return Entity.Null without scanning. Otherwise the query is
    /// scanned linearly and the first case-insensitive ordinal match is returned, so "alice" finds
    /// "Alice". If two characters share a name, whichever comes first in query order wins.
    /// </summary>
    private Entity FindPlayer(
    string characterName)
    {
        if (string.IsNullOrWhiteSpace(characterName))
        {
            return Entity.Null;
        }

        // The using block disposes the temporary array on both the early-return path and the
        // not-found path.
        using (NativeArray<Entity> players =
            _playerQuery.ToEntityArray(Allocator.Temp))
        {
            foreach (Entity player in players)
            {
                CharacterSelectionData selection =
                    EntityManager.GetComponentData<CharacterSelectionData>(
                        player);

                if (string.Equals(
                        selection.CharacterName.ToString(),
                        characterName,
                        System.StringComparison.OrdinalIgnoreCase))
                {
                    return player;
                }
            }

            return Entity.Null;
        }
    }

    private bool TeleportToPlayer(
        Entity admin,
        string targetName)
    {
        Entity target = FindPlayer(targetName);

        // A missing target or the admin themselves counts as failure, so no move happens.
        if (target == Entity.Null || target == admin)
        {
            return false;
        }

        // The admin lands beside the target, offset in x. For example, a target at (10, 0, 5) puts
        // the admin at (12, 0, 5).
        float3 destination =
            EntityManager
                .GetComponentData<LocalTransform>(target)
                .Position;

        // Slight offset so players do not overlap.
        destination.x += 2f;

        TeleportEntity(admin, destination);

        return true;
    }

    private bool BringPlayer(
        Entity admin,
        string targetName)
    {
        Debug.Log(
            $"[ADMIN SERVER] " +
            $"Looking for player: '{targetName}'");
        // Not-found and self-target are logged separately. Both return false, which the caller
        // reports as "Target player not found."
        Entity target = FindPlayer(targetName);

        if (target == Entity.Null)
        {
            Debug.LogWarning(
                $"[ADMIN SERVER] " +
                $"PLAYER NOT FOUND: '{targetName}'");

            return false;
        }

        if (target == admin)
        {
            Debug.LogWarning(
                "[ADMIN SERVER] Cannot bring yourself.");

            return false;
        }

        Debug.Log(
            $"[ADMIN SERVER] " +
            $"Target entity found: {target}");

        // This is the reverse of TeleportToPlayer: the target is placed at the admin's position
        // plus 2 in x.
        float3 destination =
            EntityManager
                .GetComponentData<LocalTransform>(admin)
                .Position;

        destination.x += 2f;

        TeleportEntity(target, destination);

        Debug.Log(
            $"[ADMIN SERVER] " +
            $"BRING EXECUTED | " +
            $"Player: '{targetName}' | " +
            $"Destination: {destination}");

        return true;
    }

    private int BringAll(Entity admin)
    {
        float3 origin =
            EntityManager
                .GetComponentData<LocalTransform>(admin)
                .Position;

        // This array has no using block, so the finally below disposes it on every exit path.
        NativeArray<Entity> players =
            _playerQuery.ToEntityArray(Allocator.Temp);

        int count = 0;

        try
        {
            foreach (Entity player in players)
            {
                // Skipping the admin does not advance count, so the grid has no gap where the
                // admin would have been.
                if (player == admin)
                {
                    continue;
                }

                // Players are laid out in rows of five, spaced 2 apart. The grid starts 2 units in
                // +x from the admin, and rows advance in z. Integer division keeps the row fixed
                // for five players: count 0 gives offset (2,0,0), count 4 gives (10,0,0), count 5
                // gives (2,0,2) and count 7 gives (6,0,2).
                float column = (count % 5) * 2f;
                float row = (count / 5) * 2f;

                float3 destination =
                    origin + new float3(
                        2f + column,
                        0f,
                        row);

                TeleportEntity(player, destination);

                count++;
            }

            return count;
        }
        finally
        {
            players.Dispose();
        }
    }

    private void TeleportEntity(
    Entity player,
    float3 destination)
    {
        // Writes go straight through EntityManager rather than the command buffer, so a move is
        // visible at once to later reads in the same update. The entity must have a
        // LocalTransform.
        LocalTransform transform =
            EntityManager.GetComponentData<LocalTransform>(player);

        transform.Position = destination;

        EntityManager.SetComponentData(
            player,
            transform);

        // Clear falling velocity so gravity does not immediately
        // pull a teleported player downward again.
        if (EntityManager.HasComponent<PhysicsVelocity>(player))
        {
            EntityManager.SetComponentData(
                player,
                new PhysicsVelocity
                {
                    Linear = float3.zero,
                    Angular = float3.zero
                });
        }

        // Force the next ground scan immediately.
        if (EntityManager.HasComponent<GroundedCache>(player))
        {
            GroundedCache grounded =
                EntityManager.GetComponentData<GroundedCache>(player);
            grounded.IsGrounded = false;
            grounded.LastCheckTime = 0f;

            EntityManager.SetComponentData(
                player,
                grounded);
        }

        // Reset jump state so the teleported player does not continue
        // with stale jump/cooldown values.
        if (EntityManager.HasComponent<PlayerInputTracker>(player))
        {
            // Each reset is guarded by HasComponent, so entities lacking a component are still
            // moved.
            PlayerInputTracker tracker =
                EntityManager.GetComponentData<PlayerInputTracker>(player);

            tracker.JumpConsumed = false;
            tracker.IsJumping = false;
            tracker.JumpingRemaining = 0f;
            tracker.JumpCooldown = 0f;
            tracker.SpeedReset = true;

            EntityManager.SetComponentData(
                player,
                tracker);
        }

        // Reset stale animation state.
        if (EntityManager.HasComponent<PlayerAnimationState>(player))
        {
            PlayerAnimationState animationState =
                EntityManager.GetComponentData<PlayerAnimationState>(player);

            // The animation flags are integers, so 0 clears them.
            animationState.Speed = 0f;
            animationState.IsGrounded = 0;
            animationState.IsJumping = 0;

            EntityManager.SetComponentData(
                player,
                animationState);
        }
    }

    private void SendResult(
    EntityCommandBuffer ecb,
    Entity connection,
    bool success,
    string message)
    {
        // The reply entity only exists after the command buffer is played back. The
        // SendRpcCommandRequest routes it to the one requesting connection.
        Entity replyEntity =
            ecb.CreateEntity();

        Debug.Log(
            $"[ADMIN SERVER] " +
            $"Sending result | " +
            $"Success: {success} | " +
            $"Message: {message}");

        ecb.AddComponent(
            replyEntity,
            new SendRpcCommandRequest
            {
                TargetConnection = connection
            });

        // The message is stored in a 128-byte fixed string. Every message this system builds is
        // short.
        ecb.AddComponent(
            replyEntity,
            new AdminCommandResultRpc
            {
                Success = success,
                Message = new FixedString128Bytes(message)
            });
    }
}
