using Unity.Entities;
using Unity.Mathematics;

//Компонент состояния - нужно сохранять плавность комического корабля
public struct ShipPreviousTransform : IComponentData
{
    /// <summary>
    /// Has no ghost attributes, so each world keeps its own previous pose.
    /// </summary>
    public float3 Position;
    public quaternion Rotation;
}
