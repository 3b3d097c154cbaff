/*
 * An accumulator kept only on server ghost prefabs; it has no GhostField, so Netcode does not
 * replicate it.
 */
using Unity.Entities;
using Unity.NetCode;

namespace Forestry
{
    [GhostComponent(PrefabType = GhostPrefabType.Server)]
    public struct TreeGrowthTimer : IComponentData
    {
        public float Accumulator;
    }
}
