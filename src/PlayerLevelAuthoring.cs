/*
 * Turns the inspector's starting level and XP into two ECS components on one dynamic entity, so
 * the player entity starts with its level state and XP tally already filled in.
 */
using Unity.Entities;
using UnityEngine;

/// <summary>
/// Bakes the player level and experience components
/// from the starting values set in the inspector.
/// </summary>
public class PlayerLevelAuthoring : MonoBehaviour
{
    public int startingXP;
    public int startingLevel = 1;

    private class Baker : Baker<PlayerLevelAuthoring>
    {
        public override void Bake(PlayerLevelAuthoring authoring)
        {
            var entity = GetEntity(TransformUsageFlags.Dynamic);

            AddComponent(entity, new PlayerLevel
            {
                CurrentLevel = authoring.startingLevel,
                CurrentXP = authoring.startingXP,
                XPRequiredForNextLevel = LevelDefinitions.GetXPRequiredForLevel(authoring.startingLevel + 1)
            });

            AddComponent(entity, new PlayerExperience
            {
                TotalXP = authoring.startingXP,
                XPFromQuests = 0,
                XPFromKills = 0
            });
        }
    }
}
