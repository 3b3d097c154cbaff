/*
 * Holds a replicated tree size category, an empty tag component for tree entities, and a
 * byte-backed enum of four sizes from Small to Giant.
 */
using Unity.Entities;
using Unity.NetCode;

namespace Forestry
{
    [GhostComponent(PrefabType = GhostPrefabType.All)]
    public struct TreeType : IComponentData
    {
        [GhostField] public TreeTypeEnum Value;
    }

    public struct TreeTag : IComponentData
    {
    }

    public enum TreeTypeEnum : byte
    {
        Small,
        Medium,
        Large,
        Giant
    }
}
