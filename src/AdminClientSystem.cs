/*
 * Sends admin RPCs from the client over its in-game connection and handles the server's replies.
 * RequestAdminAccess and SendAdminCommand each create an RPC entity aimed at the connection that
 * FindConnection returns. OnUpdate then picks up the replies each frame. An access reply raises
 * AdminAccessReceived, a command reply is logged, and both reply entities are destroyed.
 */
using System;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;

[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
[UpdateInGroup(typeof(SimulationSystemGroup))]
public partial class AdminClientSystem : SystemBase
{
    /// <summary>
    /// Static, so a subscriber hears replies from any client world running this system. It is
    /// raised once for each unconsumed access reply.
    /// </summary>
    public static event Action<bool> AdminAccessReceived;

    protected override void OnCreate()
    {
        // OnUpdate runs only while at least one entity carries a NetworkId.
        RequireForUpdate<NetworkId>();
    }

    /// <summary>
    /// Returns the first in-game entity that also has a NetworkStreamConnection, or Entity.Null
    /// when there is none. Both senders stop on Entity.Null.
    /// </summary>
    private Entity FindConnection()
    {
        foreach (var (_, entity) in
            SystemAPI.Query<RefRO<NetworkStreamInGame>>().WithEntityAccess())
        {
            if (EntityManager.HasComponent<NetworkStreamConnection>(entity))
                return entity;
        }

        return Entity.Null;
    }

    public void RequestAdminAccess()
    {
        var connection = FindConnection();
        if (connection == Entity.Null)
        {
            Debug.LogWarning("[ADMIN] Cannot check access: not connected.");
            return;
        }

        // The Temp buffer is played back at once, so the RPC entity exists before this method
        // returns.
        var ecb = new EntityCommandBuffer(Allocator.Temp);
        var rpcEntity = ecb.CreateEntity();
        ecb.AddComponent(rpcEntity, new AdminAccessCheckRpc());
        ecb.AddComponent(rpcEntity,
            new SendRpcCommandRequest { TargetConnection = connection });
        ecb.Playback(EntityManager);
        ecb.Dispose();

        Debug.Log("[ADMIN] Admin access check requested.");
    }

    public void SendAdminCommand(AdminCommandType command, string targetName = "")
    {
        var connection = FindConnection();
        if (connection == Entity.Null)
        {
            Debug.LogWarning("[ADMIN] Not connected to server.");
            return;
        }

        // FixedString64Bytes holds at most 61 UTF-8 bytes, so this counts bytes, not characters.
        // For example, 40 two-byte characters make 80 bytes and are rejected.
        if (System.Text.Encoding.UTF8.GetByteCount(targetName) > 61)
        {
            Debug.LogWarning("[ADMIN] Target name is too long.");
            return;
        }

        var ecb = new EntityCommandBuffer(Allocator.Temp);
        var rpcEntity = ecb.CreateEntity();
        ecb.AddComponent(rpcEntity, new AdminCommandRpc
        {
            Command = command,
            TargetName = new FixedString64Bytes(targetName)
        });
        ecb.AddComponent(rpcEntity,
            new SendRpcCommandRequest { TargetConnection = connection });
        ecb.Playback(EntityManager);
        ecb.Dispose();

        Debug.Log($"[ADMIN] Command sent: {command}");
    }

    protected override void OnUpdate()
    {
        // Destruction goes through the buffer because entities cannot be destroyed while the
        // queries below are iterating.
        var ecb = new EntityCommandBuffer(Allocator.Temp);

        foreach (var (accessResult, request, entity) in
            SystemAPI.Query<RefRO<AdminAccessResultRpc>,
                RefRO<ReceiveRpcCommandRequest>>().WithEntityAccess())
        {
            // Requests already marked consumed are skipped and left in place.
            if (request.ValueRO.IsConsumed)
                continue;

            bool isAdmin = accessResult.ValueRO.IsAdmin;
            Debug.Log($"[ADMIN] Server access response: {(isAdmin ? "ADMIN" : "NOT ADMIN")}");

            AdminAccessReceived?.Invoke(isAdmin);
            // Destroying the entity makes sure each reply is handled only once.
            ecb.DestroyEntity(entity);
        }

        foreach (var (result, request, entity) in
            SystemAPI.Query<RefRO<AdminCommandResultRpc>,
                RefRO<ReceiveRpcCommandRequest>>().WithEntityAccess())
        {
            if (request.ValueRO.IsConsumed)
                continue;

            if (result.ValueRO.Success)
                Debug.Log($"[ADMIN] {result.ValueRO.Message}");
            else
                Debug.LogWarning($"[ADMIN] {result.ValueRO.Message}");

            ecb.DestroyEntity(entity);
        }

        // One playback covers the destroys from both loops.
        ecb.Playback(EntityManager);
        ecb.Dispose();
    }
}
