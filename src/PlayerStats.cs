/*
 * Holds a player's movement settings and running flag in a ghost component, so the fields marked
 * GhostField replicate from server to clients. Default provides the starting values added at bake
 * time.
 */
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Collections;


[GhostComponent]
public struct PlayerStats : IComponentData
{
    [GhostField] public float MoveSpeed;
    [GhostField] public float RunSpeed;
    [GhostField] public float BackwardSpeed;
    [GhostField] public float RotateSpeed;
    [GhostField] public float JumpForce;
    [GhostField] public byte IsRunning;
    /// <summary>
    /// Without GhostField, RunToggle is not replicated; each world keeps its own value.
    /// </summary>
    public byte RunToggle;

    public static PlayerStats Default = new PlayerStats
    {
        MoveSpeed = 1.7f,
        BackwardSpeed = 1.0f,
        RunSpeed = 5.5f,
        RotateSpeed = 150f,
        JumpForce = 5f,
        IsRunning = 0,
        RunToggle = 0
    };
}
