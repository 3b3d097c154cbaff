using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;

/// <summary>
/// Ввод управления кораблем.
/// </summary>
public struct ShipInput : IComponentData
{
    /// <summary>
    /// Same axes as ShipInputRpc minus ShipID. Keep both in step when adding an axis.
    /// </summary>
    public float Throttle; // Газ
    public float Yaw;      // Поворот
    public float Lift;     // Подъем
}
