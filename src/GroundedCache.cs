using Unity.Entities;
using Unity.NetCode;

using Unity.Collections;

using System.Runtime.CompilerServices;

/// <summary>
/// Both fields replicate, so clients use the server's grounded result and check time.
/// </summary>
public struct GroundedCache : IComponentData
{
    [GhostField] public bool IsGrounded;
    [GhostField] public float LastCheckTime;
}
