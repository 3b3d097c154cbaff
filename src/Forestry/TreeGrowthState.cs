/*
 * A single replicated float holding a tree's growth value, present on all ghost prefab types.
 */
using Unity.Entities;
using Unity.NetCode;

namespace Forestry
{
    [GhostComponent(PrefabType = GhostPrefabType.All)]
    public struct TreeGrowthState : IComponentData
    {
        [GhostField] public float Value;
    }
}
