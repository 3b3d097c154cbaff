using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;

/// <summary>
/// Component to track the original 3D position of minerals for distance detection
/// </summary>
[GhostComponent]
public struct MineralPosition : IComponentData
{
    /// <summary>
    /// Replicated with the ghost, so clients measure distance from the same stored point as the
    /// server.
    /// </summary>
    [GhostField]
    public float3 Value;
}
