/*
 * Server-only system that tops up mineral stocks once every hour of accumulated simulation time,
 * but only on entities that also carry CrystalAuthoringRef. Each entity whose amount changes is
 * tagged with NeedRegeneration through a command buffer that is played back at the end of
 * simulation. Every five seconds it also counts the mineral entities and reads up to three of
 * them.
 */
using Unity.Entities;
using Unity.Collections;
using Unity.Mathematics;
using UnityEngine;

[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial class MineralServerSystem : SystemBase
{
    /// <summary>
    /// Accumulates frame delta time and is reset to zero once it reaches 3600, so any time past the
    /// threshold in that frame is dropped.
    /// </summary>
    private float refillTimer = 0f;

    private EntityCommandBufferSystem ecbSystem;
    private float debugTimer = 0f;

    protected override void OnCreate()
    {
        // Commands recorded here, such as AddComponent, are applied at the end of the simulation
        // group, not inside the query loop.
        ecbSystem = World.GetOrCreateSystemManaged<EndSimulationEntityCommandBufferSystem>();
        UnityEngine.Debug.Log("=== [MineralServerSystem] SISTEM CREAT ===");
    }

    protected override void OnUpdate()
    {
        debugTimer += SystemAPI.Time.DeltaTime;
        if (debugTimer >= 5f)
        {
            debugTimer = 0f;
            EntityQuery query = EntityManager.CreateEntityQuery(typeof(MineralResource));
            int total = query.CalculateEntityCount();
            var entities = query.ToEntityArray(Allocator.Temp);
            
            // Debug pentru primele câteva entități
            for (int i = 0; i < Unity.Mathematics.math.min(3, entities.Length); i++)
            {
                if (EntityManager.HasComponent<MineralResource>(entities[i]))
                {
                    var mineral = EntityManager.GetComponentData<MineralResource>(entities[i]);
                }
            }
            entities.Dispose();
            query.Dispose();
        }

        float deltaTime = SystemAPI.Time.DeltaTime;
        refillTimer += deltaTime;

        var ecb = ecbSystem.CreateCommandBuffer();

        // Prag de reumplere: 3600 secunde (1 oră)
        if (refillTimer >= 3600f)
        {
            refillTimer = 0f;
            int entitiesProcessed = 0;
            // Găsim toate gazdele/crystal generatorii pentru a ști a se putea regenera
            foreach (var (mineral, entity) in SystemAPI.Query<RefRW<MineralResource>>()
                         .WithAll<CrystalAuthoringRef>()
                         .WithEntityAccess())
            {
                if (mineral.ValueRO.AvailableMinerals < mineral.ValueRO.MaxMinerals)
                {
                    // Regenerare de ex 0.1% pe oră
                    long regenAmount = (long)(mineral.ValueRO.MaxMinerals * 0.001f);
                    // The float product is truncated: MaxMinerals 500 gives 0.5, which becomes 0
                    // and is then raised to 1, while 100000 gives 100.
                    if (regenAmount < 1) regenAmount = 1;

                    // Caps the result at the maximum: with 99950 available, a maximum of 100000
                    // and a regen of 100, the new amount is 100000.
                    long newAmount = math.min(mineral.ValueRO.MaxMinerals, mineral.ValueRO.AvailableMinerals + regenAmount);
                    
                    if (newAmount != mineral.ValueRO.AvailableMinerals)
                    {
                        long oldAmount = mineral.ValueRO.AvailableMinerals;
                        mineral.ValueRW.AvailableMinerals = newAmount;
                        
                        // Marcăm entitatea pentru afișarea regenerării
                        ecb.AddComponent<NeedRegeneration>(entity);
                        entitiesProcessed++;
                        
                        UnityEngine.Debug.Log($"[MineralServerSystem] 🔄 Refill entitate {entity.Index}: {oldAmount} → {newAmount}");
                    }
                }
            }
            if (entitiesProcessed > 0)
            {
                UnityEngine.Debug.Log($"[MineralServerSystem] ✅ Refill aplicat la {entitiesProcessed} entități");
            }
        }
        
        // Registers this system's Dependency so the end-of-simulation buffer system waits for it
        // before playback.
        ecbSystem.AddJobHandleForProducer(Dependency);
    }
}
