/*
 * Server-only system that turns queued experience requests into player progress: each
 * AddExperienceRequest entity adds its amount to the player's PlayerExperience, then the player's
 * PlayerLevel is recomputed from the LevelDefinitions thresholds and a LevelUpEvent is queued if
 * the level rose. Requests come from QueueAddExperience through a caller's command buffer, so they
 * exist only after that buffer plays back. Each request entity is destroyed through the
 * end-of-simulation buffer once handled, including requests for players without PlayerLevel.
 */
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;

[UpdateBefore(typeof(QuestSaveSystem))]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial class LevelSystem : SystemBase
{
    private EntityCommandBufferSystem _ecbSystem;

    protected override void OnCreate()
    {
        _ecbSystem = World.GetOrCreateSystemManaged<EndSimulationEntityCommandBufferSystem>();
    }

    protected override void OnUpdate()
    {
        var ecb = _ecbSystem.CreateCommandBuffer();

        foreach (var (xpRequest, requestEntity) in SystemAPI.Query<RefRO<AddExperienceRequest>>().WithEntityAccess())
        {
            AddExperienceRequest request = xpRequest.ValueRO;
            Entity playerEntity = request.PlayerEntity;

            Debug.Log($"[LevelSystem] Processing XP request: Amount={request.Amount}, Source={request.Source}, Player={playerEntity}");

            // A request for a player without PlayerLevel is logged and discarded rather than kept
            // for a later frame.
            if (!EntityManager.HasComponent<PlayerLevel>(playerEntity))
            {
                Debug.LogError($"[LevelSystem] Player {playerEntity} has no PlayerLevel component!");
                ecb.DestroyEntity(requestEntity);
                continue;
            }

            PlayerLevel levelData = EntityManager.GetComponentData<PlayerLevel>(playerEntity);
            PlayerExperience expData = EntityManager.GetComponentData<PlayerExperience>(playerEntity);

            Debug.Log($"[LevelSystem] Before: Level={levelData.CurrentLevel}, XP={levelData.CurrentXP}/{levelData.XPRequiredForNextLevel}, TotalXP={expData.TotalXP}");

            // Captured before levelData is overwritten so a level rise can be detected after
            // recalculation.
            int oldLevel = levelData.CurrentLevel;

            // Add to total experience
            expData.TotalXP += request.Amount;

            // Track XP source
            if (request.Source.ToString() == "QUEST")
                expData.XPFromQuests += request.Amount;
            else if (request.Source.ToString() == "KILL")
                expData.XPFromKills += request.Amount;

            // Written straight through EntityManager, so a later request for the same player in
            // this loop reads the updated total.
            EntityManager.SetComponentData(playerEntity, expData);

            // Calculate new level
            int newLevel = LevelDefinitions.GetLevelFromXP(expData.TotalXP);
            // Example: TotalXP 300 gives level 3 (250 <= 300 < 450), so CurrentXP becomes 50 while
            // XPRequiredForNextLevel is the cumulative 450, not the 200 still missing.
            int xpForNextLevel = LevelDefinitions.GetXPRequiredForLevel(newLevel + 1);

            levelData.CurrentLevel = newLevel;
            levelData.CurrentXP = expData.TotalXP - LevelDefinitions.GetXPRequiredForLevel(newLevel);
            levelData.XPRequiredForNextLevel = xpForNextLevel;

            EntityManager.SetComponentData(playerEntity, levelData);

            Debug.Log($"[LevelSystem] After: Level={levelData.CurrentLevel}, XP={levelData.CurrentXP}/{levelData.XPRequiredForNextLevel}, TotalXP={expData.TotalXP}");

            // Check if player leveled up
            if (newLevel > oldLevel)
            {
                // Queue level up event
                LevelUpEvent levelUpEvent = new()
                {
                    PlayerEntity = playerEntity,
                    OldLevel = oldLevel,
                    NewLevel = newLevel
                };

                // Added through the buffer, so the event appears only after end-of-simulation
                // playback, and a multi-level jump yields one event spanning OldLevel to NewLevel.
                ecb.AddComponent(playerEntity, levelUpEvent);
                Debug.Log($"[LevelSystem] LEVEL UP! {oldLevel} -> {newLevel}");
            }

            // Destroy the request entity
            ecb.DestroyEntity(requestEntity);
        }

        // Registers this system's dependency with the buffer system before it plays back the
        // recorded commands.
        _ecbSystem.AddJobHandleForProducer(Dependency);
    }

    /// <summary>
    /// Queue experience to be awarded on next frame
    /// </summary>
    public static void QueueAddExperience(EntityCommandBuffer ecb, Entity playerEntity, int amount, string source)
    {
        Debug.Log($"[LevelSystem] QueueAddExperience: Player={playerEntity}, Amount={amount}, Source={source}");

        // The request entity lives in the caller's buffer and reaches LevelSystem only after that
        // buffer plays back.
        Entity requestEntity = ecb.CreateEntity();
        ecb.AddComponent(requestEntity, new AddExperienceRequest
        {
            PlayerEntity = playerEntity,
            Amount = amount,
            Source = new Unity.Collections.FixedString64Bytes(source)
        });
    }
}
