using Unity.Entities;
using Unity.NetCode;
using Unity.Mathematics;
using UnityEngine;

#region Components

public struct ElevatorTag : IComponentData
{
}

/// <summary>
/// Configuration for multi-stop elevator behavior
/// </summary>
public struct ElevatorConfig : IComponentData
{
    /// <summary>
    /// With Speed 2 and stops 6 m apart, one leg takes 3 s, plus WaitTime at the stop.
    /// </summary>
    public float Speed;              // m/s for vertical movement
    public float WaitTime;           // Seconds to pause at each stop
    public float ArrivalThreshold;   // Distance to consider "arrived" (e.g., 0.05m)
    public float PlayerHeightThreshold; // Max height difference from platform for riding (e.g., 0.2m)
}

/// <summary>
/// Ghost-synced state for client prediction and smooth movement
/// </summary>
[GhostComponent]
public struct ElevatorState : IComponentData
{
    /// <summary>
    /// This indexes the ElevatorStop buffer, so it must stay between 0 and the buffer length minus
    /// one.
    /// </summary>
    [GhostField] public int CurrentStopIndex;    // Current target stop (0, 1, or 2)
    [GhostField] public int Direction;            // 1 = ascending, -1 = descending
    [GhostField] public bool IsMoving;            // Is elevator currently moving between stops
}

/// <summary>
/// No ghost fields, so WaitTimer exists only in the world that writes it.
/// </summary>
public struct ElevatorRuntime : IComponentData
{
    public float WaitTimer;          // Countdown timer for pause at stops
}

/// <summary>
/// Buffer of Y positions for each stop (ensures cache locality for deterministic computation)
/// </summary>
[InternalBufferCapacity(8)]
public struct ElevatorStop : IBufferElementData
{
    /// <summary>
    /// Up to 8 stops are stored inline. More move the buffer to heap memory.
    /// </summary>
    public float Y;                  // Y-height of this stop
}

/// <summary>
/// Buffer tracking players riding the elevator
/// </summary>
public struct ElevatorPlayer : IBufferElementData
{
    /// <summary>
    /// The buffer does not prevent the same player being added twice.
    /// </summary>
    public Entity Player;            // Player entity riding this elevator
}

#endregion
