/*
 * Handles client requests to enter the game on the server. Each unconsumed GoInGameRequest RPC is
 * checked for a duplicate join, an authenticated account and a free character name; then the
 * player's saved data is loaded, or a new record is created in PlayerDatabaseSystem. Accepted
 * connections get NetworkStreamInGame, PlayerReadyToSpawn and CharacterSelectionData, and are sent
 * a time sync and a join success RPC, while a taken name gets a NameTakenErrorRpc. Entity changes
 * go through a command buffer played back by BeginSimulationEntityCommandBufferSystem, so they are
 * not visible within this update.
 */
using Unity.Entities;
using Unity.Collections;
using Unity.Mathematics;
using Unity.NetCode;
using UnityEngine;
using System;

[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
[UpdateInGroup(typeof(SimulationSystemGroup))]
public partial class GoInGameRequestSystem : SystemBase
{
    /// <summary>
    /// Command buffers from this system play back at the start of a simulation update, so
    /// components added here are only seen by EntityManager after that playback.
    /// </summary>
    private BeginSimulationEntityCommandBufferSystem _ecbSystem;
    private PlayerDatabaseSystem _playerDb;
    // Connections that joined in this update: their selection data is not visible until playback.
    private readonly System.Collections.Generic.HashSet<Entity> _joinedThisUpdate = new System.Collections.Generic.HashSet<Entity>();
    
    protected override void OnCreate()
    {
        _ecbSystem = World.GetOrCreateSystemManaged<BeginSimulationEntityCommandBufferSystem>();
        // Uses the database system already in the world if there is one, otherwise creates it.
        _playerDb = World.GetExistingSystemManaged<PlayerDatabaseSystem>();
        if (_playerDb == null) 
        {
            _playerDb = World.GetOrCreateSystemManaged<PlayerDatabaseSystem>();
        }
        // The system only runs while at least one network connection entity exists.
        RequireForUpdate<NetworkStreamConnection>();
    }

    protected override void OnUpdate()
    {
        if (_playerDb == null) return;
        
        var commandBuffer = _ecbSystem.CreateCommandBuffer();
        // Cleared each update because once the buffer plays back, CharacterSelectionData on the
        // connection takes over the duplicate check.
        _joinedThisUpdate.Clear();
        
        // Process requests
        foreach (var (requestSource, request, entity) in 
            SystemAPI.Query<RefRO<ReceiveRpcCommandRequest>, RefRO<GoInGameRequest>>()
                .WithEntityAccess())
        {
            // Requests already marked consumed are skipped and left in place, not destroyed.
            if (!requestSource.ValueRO.IsConsumed)
            {
                var sourceConnection = requestSource.ValueRO.SourceConnection;
                
                // Check if already in game
                if (EntityManager.HasComponent<CharacterSelectionData>(sourceConnection)
                    || _joinedThisUpdate.Contains(sourceConnection))
                {
                    // A second request from the same connection in one update is caught by
                    // _joinedThisUpdate, because the first one's CharacterSelectionData is still
                    // pending in the buffer.
                    commandBuffer.DestroyEntity(entity);
                    continue;
                }
                
                // Validate authentication
                if (!EntityManager.HasComponent<AuthenticatedAccount>(sourceConnection))
                {
                    Debug.LogWarning($"[AUTH] GoInGame rejected: connection is not authenticated.");
                    commandBuffer.DestroyEntity(entity);
                    continue;
                }
                
                var authenticatedAccount = EntityManager.GetComponentData<AuthenticatedAccount>(sourceConnection);
                // Account and character names are lowercased so lookups ignore case; for example
                // "Alice" and "alice" map to the same key.
                string accountKey = authenticatedAccount.Username.ToString().ToLowerInvariant();
                
                string playerNameStr = request.ValueRO.PlayerName.ToString().ToLowerInvariant();
                FixedString64Bytes playerNameKey = playerNameStr;
                FixedString64Bytes accountId = accountKey;
                
                // Check if name is taken
                if (_playerDb.IsNameTaken(playerNameKey, accountId))
                {
                    // The error RPC goes only to the requesting connection, and the request ends
                    // here with no database change.
                    var errorEntity = commandBuffer.CreateEntity();
                    commandBuffer.AddComponent<SendRpcCommandRequest>(errorEntity, new SendRpcCommandRequest
                    {
                        TargetConnection = sourceConnection
                    });
                    commandBuffer.AddComponent(errorEntity, new NameTakenErrorRpc
                    {
                        Message = new FixedString64Bytes("Name already taken!")
                    });
                    commandBuffer.DestroyEntity(entity);
                    continue;
                }
                
                // Check if player has saved data
                var visualName = request.ValueRO.VisualName;
                // A returning account keeps its saved character name and visual, so the name and
                // visual sent in the request are ignored for it.
                if (_playerDb.HasPlayer(accountId))
                {
                    if (_playerDb.TryGetPlayer(accountId, out var existingData))
                    {
                        visualName = existingData.VisualName;
                        playerNameKey = existingData.CharacterName;
                    }
                }
                else
                {
                    // New player - create with spawn position
                    var newPlayerData = PlayerDataSnapshot.CreateDefault(
                        accountId, 
                        playerNameKey, 
                        visualName
                    );
                    
                    // Falls back to the world origin when no SpawnPositionData singleton exists.
                    float3 spawnPos = float3.zero;
                    if (SystemAPI.TryGetSingleton(out SpawnPositionData spawnData))
                    {
                        spawnPos = spawnData.Value;
                    }
                    
                    newPlayerData.Position = spawnPos;
                    newPlayerData.Credits = 0;
                    newPlayerData.Iron = 0;
                    newPlayerData.Copper = 0;
                    newPlayerData.Gold = 0;
                    newPlayerData.Crystal = 0;
                    newPlayerData.Diamond = 0;
                    newPlayerData.Emerald = 0;
                    newPlayerData.Uranium = 0;
                    newPlayerData.Titanium = 0;
                    
                    // The new record is written to the database right away, not through the
                    // command buffer.
                    _playerDb.AddOrUpdatePlayer(newPlayerData);
                }
                
                // Mark connection as ready to spawn
                if (!EntityManager.HasComponent<NetworkStreamInGame>(sourceConnection))
                {
                    // The HasComponent checks keep NetworkStreamInGame and PlayerReadyToSpawn from
                    // being added a second time.
                    commandBuffer.AddComponent<NetworkStreamInGame>(sourceConnection);
                }
                
                if (!EntityManager.HasComponent<PlayerReadyToSpawn>(sourceConnection))
                {
                    commandBuffer.AddComponent<PlayerReadyToSpawn>(sourceConnection);
                }
                
                // Store character selection data
                _joinedThisUpdate.Add(sourceConnection);
                commandBuffer.AddComponent(sourceConnection, new CharacterSelectionData
                {
                    CharacterName = playerNameKey,
                    VisualName = visualName,
                    AccountId = accountId
                });
                
                // Send time sync
                var timeSyncEntity = commandBuffer.CreateEntity();
                commandBuffer.AddComponent<SendRpcCommandRequest>(timeSyncEntity, new SendRpcCommandRequest
                {
                    TargetConnection = sourceConnection
                });
                // Sends the server's local clock as DateTime ticks, which are 100-nanosecond
                // units.
                commandBuffer.AddComponent(timeSyncEntity, new ServerTimeSync
                {
                    ServerTimeTicks = System.DateTime.Now.Ticks
                });
                
                // Send success message
                var joinSuccessEntity = commandBuffer.CreateEntity();
                commandBuffer.AddComponent<SendRpcCommandRequest>(joinSuccessEntity, new SendRpcCommandRequest
                {
                    TargetConnection = sourceConnection
                });
                commandBuffer.AddComponent(joinSuccessEntity, new JoinSuccessRpc());
                
                // The request is destroyed on every path that handles it, so it is not processed
                // again in the next update.
                commandBuffer.DestroyEntity(entity);
                
            }
        }
    }
}
