/*
 * A single float speed value; it has no GhostField, so Netcode does not replicate it.
 */
using Unity.Entities;
using Unity.NetCode;

public struct ShipSpeed : IComponentData
{
    public float Value;
}
