/*
 * Holds per-tree growth, scale, type and wood settings. Its baker turns them into the ECS
 * components the growth systems read, converting hours and step count into a tick interval and a
 * per-step increment.
 */
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;

namespace Forestry
{
    /// <summary>
    /// Parametri per copac — totul vine de aici la Bake.
    /// </summary>
    [RequireComponent(typeof(GhostAuthoringComponent))]
    public class TreeGrowthAuthoring : MonoBehaviour
    {
        [Header("Growth")]
        public float growthDurationHours = 48f;
        public int growthSteps = 5;

        [Header("Visual Scale")]
        public float scaleMin = 0.1f;
        public float scaleMax = 1f;

        [Header("Tree")]
        public TreeTypeEnum treeType = TreeTypeEnum.Medium;

        [Header("Harvest (pregătit, nefolosit încă)")]
        public float maxWood = 100f;

        private class Baker : Baker<TreeGrowthAuthoring>
        {
            public override void Bake(TreeGrowthAuthoring authoring)
            {
                var entity = GetEntity(TransformUsageFlags.Dynamic);

                // Steps are clamped to at least 1 so the divisions below never divide by zero; 48
                // hours with 5 steps give 172800 s, a 34560 s interval and a step of 0.2.
                int steps = UnityEngine.Mathf.Max(1, authoring.growthSteps);
                float durationSeconds = authoring.growthDurationHours * 3600f;
                float tickInterval = durationSeconds / steps;
                float stepValue = 1f / steps;

                AddComponent(entity, new TreeTag());
                AddComponent(entity, new TreeType { Value = authoring.treeType });
                AddComponent(entity, new TreeGrowthState { Value = 0f });
                AddComponent(entity, new TreeGrowthConfig
                {
                    DurationSeconds = durationSeconds,
                    TickIntervalSeconds = tickInterval,
                    StepValue = stepValue,
                    GrowthSteps = steps,
                    ScaleMin = authoring.scaleMin,
                    ScaleMax = authoring.scaleMax,
                    MaxWood = authoring.maxWood,
                });
                // Growth and accumulator both start at zero, so the tree first shows at ScaleMin
                // and gains its first step one full interval later.
                AddComponent(entity, new TreeGrowthTimer { Accumulator = 0f });
            }
        }
    }
}
