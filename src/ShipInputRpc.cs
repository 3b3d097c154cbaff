/*
 * RPC carrying throttle, yaw and lift input values for one ship, addressed by ship ID.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;

public struct ShipInputRpc : IRpcCommand
{
    public FixedString64Bytes ShipID; // ID корабля
    public float Throttle;
    public float Yaw;
    public float Lift;
}
