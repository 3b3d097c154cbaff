/*
 * Per-tree growth tuning values, replicated by Netcode to every ghost prefab type because each
 * field is a GhostField and PrefabType is All.
 */
using Unity.Entities;
using Unity.NetCode;

namespace Forestry
{
    [GhostComponent(PrefabType = GhostPrefabType.All)]
    public struct TreeGrowthConfig : IComponentData
    {
        [GhostField] public float DurationSeconds;
        [GhostField] public float TickIntervalSeconds;
        [GhostField] public float StepValue;
        [GhostField] public int GrowthSteps;
        [GhostField] public float ScaleMin;
        [GhostField] public float ScaleMax;
        [GhostField] public float MaxWood;
    }
}
