using Unity.Entities;
using Unity.Collections;
using Unity.NetCode;

/// <summary>
/// Points from the ship to its controller. It has no ghost attributes, so it is not replicated.
/// </summary>
public struct ShipControllerData : IComponentData
{
    public Entity ControllerEntity; // Ссылка на сущность, которая управляет кораблем (игрок)
}
