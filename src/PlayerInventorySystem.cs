/*
 * Server-side store of player credits, minerals and saplings. OnUpdate tags each entity that holds
 * all three inventory components with InventoryInitialized, and it does this once per entity. The
 * static helpers are called by other systems, which pass in their own SystemState. Each helper
 * reads a component through the EntityManager, changes the copy and writes it back. When the
 * entity lacks that component, a helper does nothing, returns 0 or returns false.
 */
using Unity.Entities;
using Unity.Burst;
using Unity.Collections;
using Unity.NetCode;

[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial struct PlayerInventorySystem : ISystem
{
    private EntityQuery _inventoryQuery;

    public void OnCreate(ref SystemState state)
    {
        // The Exclude term makes tagging happen once per entity: after InventoryInitialized is
        // added, the entity drops out of this query.
        _inventoryQuery = state.GetEntityQuery(
            ComponentType.ReadOnly<PlayerInventoryData>(),
            ComponentType.ReadOnly<PlayerMinerals>(),
            ComponentType.ReadOnly<PlayerItems>(),
            ComponentType.Exclude<InventoryInitialized>()
        );
    }

    public void OnDestroy(ref SystemState state)
    {
    }

    public void OnUpdate(ref SystemState state)
    {
        // IsEmptyIgnoreFilter gives a cheap early exit when nothing needs tagging.
        if (_inventoryQuery.IsEmptyIgnoreFilter)
            return;

        // Adding components is a structural change, so the tags are recorded in a command buffer
        // and played back after the loop over the copied entity array.
        var ecb = new EntityCommandBuffer(Allocator.TempJob);
        var entities = _inventoryQuery.ToEntityArray(Allocator.Temp);
        foreach (var entity in entities)
        {
            ecb.AddComponent<InventoryInitialized>(entity);
        }
        entities.Dispose();
        ecb.Playback(state.EntityManager);
        ecb.Dispose();
    }

    /// <summary>
    /// Credits live in PlayerInventoryData; the SystemState passed in must belong to the world that
    /// owns playerEntity.
    /// </summary>
    public static void AddCredits(Entity playerEntity, int amount, ref SystemState state)
    {
        if (!state.EntityManager.HasComponent<PlayerInventoryData>(playerEntity))
            return;

        var inventory = state.EntityManager.GetComponentData<PlayerInventoryData>(playerEntity);
        // The amount is added as given, with no sign or range check.
        inventory.Credits += amount;
        state.EntityManager.SetComponentData(playerEntity, inventory);
    }

    public static bool SpendCredits(Entity playerEntity, int amount, ref SystemState state)
    {
        if (!state.EntityManager.HasComponent<PlayerInventoryData>(playerEntity))
            return false;

        var inventory = state.EntityManager.GetComponentData<PlayerInventoryData>(playerEntity);
        // Example: with 50 credits, spending 80 returns false and leaves 50; spending 30 leaves 20
        // and returns true.
        if (inventory.Credits < amount)
            return false;

        inventory.Credits -= amount;
        state.EntityManager.SetComponentData(playerEntity, inventory);
        return true;
    }

    public static void AddMineral(Entity playerEntity, MineralType type, int amount, ref SystemState state)
    {
        if (!state.EntityManager.HasComponent<PlayerMinerals>(playerEntity))
            return;

        var minerals = state.EntityManager.GetComponentData<PlayerMinerals>(playerEntity);
        // A type with no case here matches nothing, and the unchanged struct is still written
        // back.
        switch (type)
        {
            case MineralType.Iron: minerals.Iron += amount; break;
            case MineralType.Copper: minerals.Copper += amount; break;
            case MineralType.Gold: minerals.Gold += amount; break;
            case MineralType.Crystal: minerals.Crystal += amount; break;
            case MineralType.Diamond: minerals.Diamond += amount; break;
            case MineralType.Emerald: minerals.Emerald += amount; break;
            case MineralType.Uranium: minerals.Uranium += amount; break;
            case MineralType.Titanium: minerals.Titanium += amount; break;
        }

        state.EntityManager.SetComponentData(playerEntity, minerals);
    }

    public static int GetMineralAmount(Entity playerEntity, MineralType type, ref SystemState state)
    {
        if (!state.EntityManager.HasComponent<PlayerMinerals>(playerEntity))
            return 0;

        var minerals = state.EntityManager.GetComponentData<PlayerMinerals>(playerEntity);
        // Unlisted types read as 0, the same result as a missing component.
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

    /// <summary>
    /// Unlike SpendSapling, this takes any amount and logs the new total.
    /// </summary>
    public static void AddSaplings(Entity playerEntity, int amount, ref SystemState state)
    {
        if (!state.EntityManager.HasComponent<PlayerItems>(playerEntity))
            return;

        var items = state.EntityManager.GetComponentData<PlayerItems>(playerEntity);
        items.Saplings += amount;
        state.EntityManager.SetComponentData(playerEntity, items);
        UnityEngine.Debug.Log($"[Inventory] Added {amount} Saplings. Total: {items.Saplings}");
    }

    public static int GetSaplings(Entity playerEntity, ref SystemState state)
    {
        if (!state.EntityManager.HasComponent<PlayerItems>(playerEntity))
            return 0;

        var items = state.EntityManager.GetComponentData<PlayerItems>(playerEntity);
        return items.Saplings;
    }

    public static bool SpendSapling(Entity playerEntity, ref SystemState state)
    {
        if (!state.EntityManager.HasComponent<PlayerItems>(playerEntity))
            return false;

        var items = state.EntityManager.GetComponentData<PlayerItems>(playerEntity);
        // Each call spends exactly one sapling, and a count of zero or below refuses the spend.
        if (items.Saplings <= 0)
            return false;

        items.Saplings -= 1;
        state.EntityManager.SetComponentData(playerEntity, items);
        UnityEngine.Debug.Log($"[Inventory] Used 1 Sapling. Remaining: {items.Saplings}");
        return true;
    }
}
