/*
 * Handles login RPCs on the server. Each update takes every unconsumed request entity that carries
 * AuthRequestRpc, destroys it, checks the sending connection and the credentials through
 * ServerAuthService, and replies with an AuthTokenRpc. All structural changes go through a buffer
 * from the begin-simulation command buffer system, so they apply only when that system next runs,
 * not during this update. Because of that delay, a per-update set records usernames granted
 * earlier in the same loop. A successful login adds AuthenticatedAccount to the connection, plus
 * AdminAuthorization when the allowlist accepts the name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;
using System.Linq;

// Validates incoming AuthRequestRpc on the server and returns AuthTokenRpc.
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
[UpdateInGroup(typeof(SimulationSystemGroup))]
public partial class ServerAuthSystem : SystemBase
{
    private EntityCommandBufferSystem _ecbSystem;

    [UnityEngine.Scripting.Preserve]
    protected override void OnCreate()
    {
        ServerAuthService.Initialize();
        _ecbSystem = World.GetOrCreateSystemManaged<BeginSimulationEntityCommandBufferSystem>();
        // Updates run only while at least one entity with NetworkId exists.
        RequireForUpdate<NetworkId>();
    }

    [UnityEngine.Scripting.Preserve]
    protected override void OnUpdate()
    {
        var ecb = _ecbSystem.CreateCommandBuffer();
        // Holds usernames granted during this update, since their AuthenticatedAccount components
        // are still queued and the query in CompleteLogin cannot see them yet.
        var claimedThisFrame = new System.Collections.Generic.HashSet<FixedString64Bytes>();

        foreach ((RefRO<ReceiveRpcCommandRequest> reqRO, Entity reqEntity)
                 in SystemAPI.Query<RefRO<ReceiveRpcCommandRequest>>().WithEntityAccess())
        {
            var req = reqRO.ValueRO;
            if (req.IsConsumed) continue;

            if (!SystemAPI.HasComponent<AuthRequestRpc>(reqEntity)) continue;

            Entity sourceConnection = reqRO.ValueRO.SourceConnection;
            var rpc = SystemAPI.GetComponent<AuthRequestRpc>(reqEntity);
            string username = rpc.Username.ToString();
            string password = rpc.Password.ToString();

            // The request is destroyed before any check, so each auth RPC is handled once, even
            // when no reply is sent.
            ecb.DestroyEntity(reqEntity);

            // No reply goes out when the sending connection no longer exists.
            if (!EntityManager.Exists(sourceConnection)) continue;
            if (!EntityManager.HasComponent<NetworkStreamConnection>(sourceConnection)) continue;
            if (string.IsNullOrWhiteSpace(username) || string.IsNullOrEmpty(password))
            {
                SendResult(ecb, sourceConnection, false, "Invalid credentials");
                continue;
            }
            // Sees only components already applied; a grant queued earlier in this loop is caught
            // later through claimedThisFrame.
            if (EntityManager.HasComponent<AuthenticatedAccount>(sourceConnection))
            {
                SendResult(ecb, sourceConnection, false, "Already authenticated");
                continue;
            }

            if (!ServerAuthService.VerifyCredentials(username, password, out string error))
            {
                SendResult(ecb, sourceConnection, false, error);
                continue;
            }

            CompleteLogin(ecb, sourceConnection, username, claimedThisFrame);
        }

        _ecbSystem.AddJobHandleForProducer(Dependency);
    }

    void CompleteLogin(EntityCommandBuffer ecb, Entity connection, string username,
        HashSet<FixedString64Bytes> claimedThisFrame)
    {
        // Names above 63 UTF-8 bytes are refused before the fixed-size string is built.
        if (Encoding.UTF8.GetByteCount(username) > 63)
        {
            SendResult(ecb, connection, false, "Invalid account identity");
            return;
        }
        // Verification ignores case, so the account is keyed in lowercase, as its player record is.
        var authenticatedUsername = new FixedString64Bytes(username.ToLowerInvariant());

        // When the player database system is absent, the deletion check is skipped.
        var playerDatabase = World.GetExistingSystemManaged<PlayerDatabaseSystem>();
        if (playerDatabase != null && playerDatabase.IsAccountDeleting(authenticatedUsername))
        {
            SendResult(ecb, connection, false, "Account deletion in progress");
            return;
        }

        // An account counts as taken if it was claimed earlier in this update or if any connection
        // already holds an applied AuthenticatedAccount with that name.
        bool alreadyLoggedIn = claimedThisFrame.Contains(authenticatedUsername);
        var authenticatedQuery = EntityManager.CreateEntityQuery(typeof(AuthenticatedAccount));
        try
        {
            using var authenticatedAccounts = authenticatedQuery.ToComponentDataArray<AuthenticatedAccount>(Allocator.Temp);
            foreach (var authenticated in authenticatedAccounts)
            {
                if (authenticated.Username.Equals(authenticatedUsername))
                {
                    alreadyLoggedIn = true;
                    break;
                }
            }
        }
        finally
        {
            // The query is created for each login and disposed here even if reading the array
            // throws.
            authenticatedQuery.Dispose();
        }

        // For example, when two connections send the same name in one update, the first is granted
        // and added to claimedThisFrame, and the second is refused here.
        if (alreadyLoggedIn || EntityManager.HasComponent<AuthenticatedAccount>(connection))
        {
            SendResult(ecb, connection, false, "Account already logged in");
            return;
        }

        // Mark this connection as authenticated and track which account it owns
        claimedThisFrame.Add(authenticatedUsername);
        ecb.AddComponent(connection, new AuthenticatedAccount
        {
            Username = authenticatedUsername
        });

        // Grant admin authorization if applicable
        if (AdminAllowlist.IsAuthorized(authenticatedUsername))
        {
            ecb.AddComponent<AdminAuthorization>(connection);
            Debug.Log($"[ADMIN] Authorization granted to: {authenticatedUsername}");
        }
        else
        {
            Debug.Log($"[AUTH] Regular player authenticated: {authenticatedUsername}");
        }

        SendResult(ecb, connection, true, "");
    }

    /// <summary>
    /// Queues one RPC entity per reply; a null error becomes an empty string, and success replies
    /// carry an empty message.
    /// </summary>
    static void SendResult(EntityCommandBuffer ecb, Entity connection, bool success, string error)
    {
        var req = ecb.CreateEntity();
        ecb.AddComponent(req, new SendRpcCommandRequest { TargetConnection = connection });
        ecb.AddComponent(req, new AuthTokenRpc
        {
            Success      = success,
            ErrorMessage = new FixedString64Bytes(error ?? "")
        });
    }
}
