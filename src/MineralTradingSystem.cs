using Unity.Entities;
using Unity.NetCode;
using Unity.Collections;
using UnityEngine;
using Unity.Burst;

/// <summary>
/// Server system to handle mineral buy/sell transactions
/// Validates transactions and updates player inventory
/// </summary>
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
[UpdateInGroup(typeof(SimulationSystemGroup))]
public partial class MineralTradingSystem : SystemBase
{
    /// <summary>
    /// Commands recorded here play back at the start of the next simulation update, so request
    /// destruction and responses always trail the trade by one frame.
    /// </summary>
    private EntityCommandBufferSystem _ecbSystem;

    // Mineral prices (server-authoritative)
    private static readonly int[] BuyPrices = new int[]
    {
        10,     // Iron
        15,     // Copper
        50,     // Gold
        30,     // Crystal
        150,    // Diamond
        80,     // Emerald
        300,    // Uranium
        200     // Titanium
    };

    /// <summary>
    /// Indexed by (int)MineralType in the same order as BuyPrices and MaxTradeAmounts. The type
    /// check only tests MaxTradeAmounts.Length, so all three tables must stay the same length.
    /// </summary>
    private static readonly int[] SellPrices = new int[]
    {
        5,      // Iron (50% of buy price)
        8,      // Copper
        25,     // Gold
        15,     // Crystal
        75,     // Diamond
        40,     // Emerald
        150,    // Uranium
        100     // Titanium
    };

    // Max trade amounts per transaction
    private static readonly int[] MaxTradeAmounts = new int[]
    {
        1000,   // Iron
        500,    // Copper
        100,    // Gold
        200,    // Crystal
        50,     // Diamond
        75,     // Emerald
        25,     // Uranium
        30      // Titanium
    };
    
    // PERFORMANCE: HashMap for O(1) player lookup - filled on lookup misses
    private NativeParallelHashMap<int, Entity> _playerNetworkIdMap;

    /// <summary>
    /// Receives every successful trade's credits and mineral counts, keyed by account id.
    /// </summary>
    private PlayerDatabaseSystem _playerDb;

    /// <summary>
    /// Sets up the command buffer source, the player lookup cache and the database system this
    /// system writes through.
    /// </summary>
    protected override void OnCreate()
    {
        _ecbSystem = World.GetOrCreateSystemManaged<BeginSimulationEntityCommandBufferSystem>();

        // PERFORMANCE: Initialize player lookup HashMap
        _playerNetworkIdMap = new NativeParallelHashMap<int, Entity>(1024, Allocator.Persistent);

        // CRITICAL: Get PlayerDatabaseSystem reference to save inventory changes
        _playerDb = World.GetExistingSystemManaged<PlayerDatabaseSystem>();
        // If the database system does not exist yet, it is created here so trades can still be
        // saved.
        if (_playerDb == null)
        {
            _playerDb = World.GetOrCreateSystemManaged<PlayerDatabaseSystem>();
        }
    }
    
    /// <summary>
    /// The map is persistent native memory and must be released here.
    /// </summary>
    protected override void OnDestroy()
    {
        // PERFORMANCE: Cleanup HashMap
        if (_playerNetworkIdMap.IsCreated)
            _playerNetworkIdMap.Dispose();
    }
    
    /// <summary>
    /// PERFORMANCE: Fast player lookup using cached HashMap with fallback
    /// </summary>
    private Entity FindPlayerByNetworkId(int networkId)
    {
        // Check cached lookup first (O(1))
        // A cached player that no longer exists (its connection closed and the id went to a new
        // one) is looked up again
        if (_playerNetworkIdMap.TryGetValue(networkId, out Entity cachedEntity) && EntityManager.Exists(cachedEntity))
            return cachedEntity;
        
        // Fallback to linear search and update cache (shouldn't happen often)
        foreach (var (ghostOwner, entity) in SystemAPI.Query<RefRO<GhostOwner>>().WithEntityAccess())
        {
            // The first ghost owned by this connection is taken. OnUpdate rejects it as corrupted
            // if it lacks inventory or mineral data.
            if (ghostOwner.ValueRO.NetworkId == networkId)
            {
                // Entries are only added or overwritten on a miss and are never removed.
                _playerNetworkIdMap[networkId] = entity;
                return entity;
            }
        }
        
        return Entity.Null;
    }

    /// <summary>
    /// Resolves the player entity owned by the connection a request arrived on
    /// </summary>
    private Entity FindPlayerByConnection(Entity connection)
    {
        // A connection that is gone or has no NetworkId yet yields Entity.Null, which becomes
        // "Player not found".
        if (!EntityManager.Exists(connection) || !EntityManager.HasComponent<NetworkId>(connection))
            return Entity.Null;

        return FindPlayerByNetworkId(EntityManager.GetComponentData<NetworkId>(connection).Value);
    }

    /// <summary>
    /// CRITICAL: Save inventory changes to database after buy/sell transactions
    /// Prevents inventory from resetting on reconnect
    /// </summary>
    private void UpdatePlayerDatabase(Entity playerEntity, PlayerInventoryData inventory, PlayerMinerals minerals)
    {
        // Without CharacterSelectionData there is no account id, so the already-applied component
        // changes stay in memory only.
        if (!EntityManager.HasComponent<CharacterSelectionData>(playerEntity))
        {
            Debug.LogWarning($"[MineralTradingSystem] Player has no CharacterSelectionData");
            return;
        }

        var charData = EntityManager.GetComponentData<CharacterSelectionData>(playerEntity);

        if (_playerDb != null)
        {
            // Update database with current inventory and minerals
            _playerDb.UpdatePlayerResources(
                charData.AccountId,
                inventory.Credits,
                minerals.Iron,
                minerals.Copper,
                minerals.Gold,
                minerals.Crystal,
                minerals.Diamond,
                minerals.Emerald,
                minerals.Uranium,
                minerals.Titanium
            );

            Debug.Log($"[MineralTradingSystem] ✅ Saved to database: {charData.AccountId} - Credits: {inventory.Credits}");
        }
        else
        {
            Debug.LogError($"[MineralTradingSystem] ❌ PlayerDatabaseSystem is null!");
        }
    }

    /// <summary>
    /// Sells run before buys, so credits from a sale are spendable by a buy in the same update.
    /// </summary>
    protected override void OnUpdate()
    {
        // A new buffer each update; the owning system plays it back and disposes it.
        var ecb = _ecbSystem.CreateCommandBuffer();
        var entityManager = EntityManager;

        // Process sell requests
        foreach (var (request, sellRequest, entity) in
                 SystemAPI.Query<RefRO<ReceiveRpcCommandRequest>, RefRO<SellMineralRequest>>()
                          .WithEntityAccess())
        {
            // Skip already consumed requests
            if (request.ValueRO.IsConsumed)
                continue;

            var connection = request.ValueRO.SourceConnection;
            var mineralType = sellRequest.ValueRO.MineralType;
            var amount = sellRequest.ValueRO.Amount;
            var clientTotalPrice = sellRequest.ValueRO.TotalPrice;

            // Find player by the connection the request arrived on
            var playerEntity = FindPlayerByConnection(connection);

            // No inventory has been read yet, so the error reports zero credits and zero minerals.
            if (playerEntity == Entity.Null)
            {
                SendErrorResponse(ecb, connection, "Player not found", 0, 0);
                ecb.DestroyEntity(entity);
                continue;
            }

            // Validate player has required components
            if (!entityManager.Exists(playerEntity) ||
                !entityManager.HasComponent<PlayerInventoryData>(playerEntity) ||
                !entityManager.HasComponent<PlayerMinerals>(playerEntity))
            {
                SendErrorResponse(ecb, connection, "Player data corrupted", 0, 0);
                ecb.DestroyEntity(entity);
                continue;
            }

            var inventory = entityManager.GetComponentData<PlayerInventoryData>(playerEntity);
            var minerals = entityManager.GetComponentData<PlayerMinerals>(playerEntity);

            // Validate mineral type (the price tables hold the eight known types)
            if ((int)mineralType < 0 || (int)mineralType >= MaxTradeAmounts.Length)
            {
                // The type is unknown, so no mineral amount can be reported.
                SendErrorResponse(ecb, connection, "Invalid mineral type", inventory.Credits, 0);
                ecb.DestroyEntity(entity);
                continue;
            }

            // Get mineral amount
            int availableMinerals = GetMineralAmount(minerals, mineralType);

            // Validate amount
            int maxAmount = MaxTradeAmounts[(int)mineralType];
            // Rejecting amount <= 0 stops a negative sell from adding minerals. Capping at
            // availableMinerals keeps RemoveMineral from going below zero.
            if (amount <= 0 || amount > maxAmount || amount > availableMinerals)
            {
                SendErrorResponse(ecb, connection, "Invalid amount", inventory.Credits, availableMinerals);
                ecb.DestroyEntity(entity);
                continue;
            }

            // Calculate server-side price (SECURITY: never trust client)
            int unitPrice = SellPrices[(int)mineralType];
            // Largest possible total is Iron 5 * 1000 = 5000, so the product fits in int. Example:
            // 100 Gold sells for 25 * 100 = 2500.
            int serverTotalPrice = unitPrice * amount;

            // Validate client price matches server calculation
            if (clientTotalPrice != serverTotalPrice)
            {
                // The client must send exactly the server total, or nothing changes.
                SendErrorResponse(ecb, connection, "Price mismatch - potential cheat", inventory.Credits, availableMinerals);
                ecb.DestroyEntity(entity);
                continue;
            }

            // Process transaction
            RemoveMineral(ref minerals, mineralType, amount);
            // The server total is always what gets applied, never the client value.
            inventory.Credits += serverTotalPrice;

            // Update components now, so a later request in this update sees them
            entityManager.SetComponentData(playerEntity, inventory);
            // Written directly, not through the command buffer. A second request from the same
            // player in this update then reads the new balance instead of double-spending the old
            // one.
            entityManager.SetComponentData(playerEntity, minerals);

            // CRITICAL: Save to database (prevents reset on reconnect)
            UpdatePlayerDatabase(playerEntity, inventory, minerals);

            // Send success response
            int newAmount = GetMineralAmount(minerals, mineralType);
            // The count reported is read after the removal.
            SendSuccessResponse(ecb, connection, "Sell successful", inventory.Credits, newAmount);

            // Destroy request entity
            ecb.DestroyEntity(entity);
        }

        // Process buy requests
        foreach (var (request, buyRequest, entity) in
                 SystemAPI.Query<RefRO<ReceiveRpcCommandRequest>, RefRO<BuyMineralRequest>>()
                          .WithEntityAccess())
        {
            // Consumed requests belong to another handler and are left alone, not destroyed.
            if (request.ValueRO.IsConsumed)
                continue;

            var connection = request.ValueRO.SourceConnection;
            var mineralType = buyRequest.ValueRO.MineralType;
            var amount = buyRequest.ValueRO.Amount;
            var clientTotalPrice = buyRequest.ValueRO.TotalPrice;

            // Find player by the connection the request arrived on
            var playerEntity = FindPlayerByConnection(connection);
            
            if (playerEntity == Entity.Null)
            {
                SendErrorResponse(ecb, connection, "Player not found", 0, 0);
                ecb.DestroyEntity(entity);
                continue;
            }
            
            // Validate player has required components
            if (!entityManager.Exists(playerEntity) ||
                !entityManager.HasComponent<PlayerInventoryData>(playerEntity) ||
                !entityManager.HasComponent<PlayerMinerals>(playerEntity))
            {
                SendErrorResponse(ecb, connection, "Player data corrupted", 0, 0);
                ecb.DestroyEntity(entity);
                continue;
            }

            var inventory = entityManager.GetComponentData<PlayerInventoryData>(playerEntity);
            var minerals = entityManager.GetComponentData<PlayerMinerals>(playerEntity);

            // Validate mineral type (the price tables hold the eight known types)
            if ((int)mineralType < 0 || (int)mineralType >= MaxTradeAmounts.Length)
            {
                SendErrorResponse(ecb, connection, "Invalid mineral type", inventory.Credits, 0);
                ecb.DestroyEntity(entity);
                continue;
            }

            // Validate amount
            int maxAmount = MaxTradeAmounts[(int)mineralType];
            // Only the per-trade cap applies; nothing limits the total a player may hold.
            if (amount <= 0 || amount > maxAmount)
            {
                SendErrorResponse(ecb, connection, "Invalid amount", inventory.Credits, 0);
                ecb.DestroyEntity(entity);
                continue;
            }

            // Calculate server-side price (SECURITY: never trust client)
            int unitPrice = BuyPrices[(int)mineralType];
            // Largest possible total is Iron 10 * 1000 = 10000. Example: 25 Uranium costs 300 * 25
            // = 7500.
            int serverTotalPrice = unitPrice * amount;

            // Validate client price matches server calculation
            if (clientTotalPrice != serverTotalPrice)
            {
                SendErrorResponse(ecb, connection, "Price mismatch - potential cheat", inventory.Credits, 0);
                ecb.DestroyEntity(entity);
                continue;
            }

            // Check if player has enough credits
            if (inventory.Credits < clientTotalPrice)
            {
                // Equal to the server total at this point, because of the mismatch check above.
                SendErrorResponse(ecb, connection, "Insufficient credits", inventory.Credits, 0);
                ecb.DestroyEntity(entity);
                continue;
            }

            // Process transaction
            AddMineral(ref minerals, mineralType, amount);
            // Cannot go negative, because of the credit check above.
            inventory.Credits -= serverTotalPrice;

            // Update components now, so a later request in this update sees them
            entityManager.SetComponentData(playerEntity, inventory);
            // Written now for the same reason as in the sell loop.
            entityManager.SetComponentData(playerEntity, minerals);

            // CRITICAL: Save to database (prevents reset on reconnect)
            UpdatePlayerDatabase(playerEntity, inventory, minerals);

            // Send success response
            int newAmount = GetMineralAmount(minerals, mineralType);
            SendSuccessResponse(ecb, connection, "Buy successful", inventory.Credits, newAmount);

            // Destroy request entity
            ecb.DestroyEntity(entity);
        }
    }

    private int GetMineralAmount(PlayerMinerals minerals, MineralType type)
    {
        // Any value outside the eight listed types reads as 0.
        return type switch
        {
            MineralType.Iron => minerals.Iron,
            MineralType.Copper => minerals.Copper,
            MineralType.Gold => minerals.Gold,
            MineralType.Crystal => minerals.Crystal,
            MineralType.Diamond => minerals.Diamond,
            MineralType.Emerald => minerals.Emerald,
            MineralType.Uranium => minerals.Uranium,
            MineralType.Titanium => minerals.Titanium,
            _ => 0
        };
    }

    private void AddMineral(ref PlayerMinerals minerals, MineralType type, int amount)
    {
        // An unlisted type leaves minerals unchanged.
        switch (type)
        {
            case MineralType.Iron:
                minerals.Iron += amount;
                break;
            case MineralType.Copper:
                minerals.Copper += amount;
                break;
            case MineralType.Gold:
                minerals.Gold += amount;
                break;
            case MineralType.Crystal:
                minerals.Crystal += amount;
                break;
            case MineralType.Diamond:
                minerals.Diamond += amount;
                break;
            case MineralType.Emerald:
                minerals.Emerald += amount;
                break;
            case MineralType.Uranium:
                minerals.Uranium += amount;
                break;
            case MineralType.Titanium:
                minerals.Titanium += amount;
                break;
        }
    }

    private void RemoveMineral(ref PlayerMinerals minerals, MineralType type, int amount)
    {
        // An unlisted type leaves minerals unchanged. Callers have already checked that amount
        // does not exceed the held count.
        switch (type)
        {
            case MineralType.Iron:
                minerals.Iron -= amount;
                break;
            case MineralType.Copper:
                minerals.Copper -= amount;
                break;
            case MineralType.Gold:
                minerals.Gold -= amount;
                break;
            case MineralType.Crystal:
                minerals.Crystal -= amount;
                break;
            case MineralType.Diamond:
                minerals.Diamond -= amount;
                break;
            case MineralType.Emerald:
                minerals.Emerald -= amount;
                break;
            case MineralType.Uranium:
                minerals.Uranium -= amount;
                break;
            case MineralType.Titanium:
                minerals.Titanium -= amount;
                break;
        }
    }

    /// <summary>
    /// Success is sent as 1. The response goes only to the connection the request came from.
    /// </summary>
    private void SendSuccessResponse(EntityCommandBuffer ecb, Entity connection, string message, int credits, int mineralAmount)
    {
        var responseEntity = ecb.CreateEntity();
        ecb.AddComponent(responseEntity, new SendRpcCommandRequest
        {
            TargetConnection = connection
        });
        ecb.AddComponent(responseEntity, new MineralTransactionResponse
        {
            Success = 1,
            Message = message,
            NewCredits = credits,
            NewMineralAmount = mineralAmount
        });
    }

    /// <summary>
    /// Success is sent as 0. Credits and mineral amount are whatever the caller could determine,
    /// and zero where it could not.
    /// </summary>
    private void SendErrorResponse(EntityCommandBuffer ecb, Entity connection, string message, int credits, int mineralAmount)
    {
        var responseEntity = ecb.CreateEntity();
        ecb.AddComponent(responseEntity, new SendRpcCommandRequest
        {
            TargetConnection = connection
        });
        ecb.AddComponent(responseEntity, new MineralTransactionResponse
        {
            Success = 0,
            Message = message,
            NewCredits = credits,
            NewMineralAmount = mineralAmount
        });
    }
}
