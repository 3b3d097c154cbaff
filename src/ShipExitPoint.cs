using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;

/// <summary>
/// Компонент, хранящий позицию для выхода из корабля.
/// </summary>
public struct ShipExitPoint : IComponentData
{
    /// <summary>
    /// Only a point is stored, with no rotation for facing on exit.
    /// </summary>
    public float3 Position;
}
