using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Collections;
using Unity.Transforms;
using Unity.Burst;
using Unity.Jobs;
using Unity.NetCode.LowLevel.Unsafe;
using UnityEngine;
using Unity.Physics;
using Unity.Physics.Systems;

#region Messages
/// <summary>
/// Fires once per level
/// gained
/// when XP is added
/// to a player
/// </summary>
public struct LevelUpEvent : IComponentData
{
    public Entity PlayerEntity;
    public int OldLevel;
    public int NewLevel;
}


/// <summary>
/// Fires whenever
/// player earns
/// experience points
/// </summary>
public struct AddExperienceRequest : IComponentData
{
    /// <summary>
    /// Source is free text limited to 61 UTF-8 bytes.
    /// </summary>
    public Entity PlayerEntity;
    public int Amount;
    public FixedString64Bytes Source; // "Quest", "Kill", "Bonus", etc.
}

/// <summary>
/// Fires when login
/// succeeds
/// </summary>
[GhostComponent]
public struct AuthTokenRpc : IRpcCommand
{
    public bool Success;
    public FixedString64Bytes ErrorMessage;
}

/// <summary>
/// Fires when login
/// fails
/// </summary>
public struct AuthFailureEvent : IComponentData
{
    public FixedString64Bytes ErrorMessage;
}

public struct AuthSuccessEvent : IComponentData
{
}

public struct AdminAccessResultRpc : IRpcCommand
{
    public bool IsAdmin;
}

public struct AdminCommandResultRpc : IRpcCommand
{
    public bool Success;
    public FixedString128Bytes Message;
}

/// <summary>
/// Static fields are shared by every ECS world in the process, including client and server worlds
/// in one editor session. They persist until overwritten.
/// </summary>
public static class LoginCache
{
    public static string Username;
    public static string Password;
    public static string Salt;
    public static bool AwaitingSalt;
}
public static class LoginSession
{
    /// <summary>
    /// Process-wide like LoginCache, so one value serves every world.
    /// </summary>
    public static bool IsLoggedIn = false;
}

/// <summary>
/// The implicit int values 0–7 follow the field order of PlayerMinerals and of the mineral fields
/// in the join RPCs. Renumbering breaks that alignment.
/// </summary>
public enum MineralType
{
    Iron = 0,
    Copper = 1,
    Gold = 2,
    Crystal = 3,
    Diamond = 4,
    Emerald = 5,
    Uranium = 6,
    Titanium = 7
}

#endregion

#region Components

/// <summary>
/// Network-enabled
/// inventory state
/// </summary>
[GhostComponent]
public struct PlayerInventoryData : IComponentData
{
    /// <summary>
    /// Credits is a 32-bit int. Unchecked adds past 2,147,483,647 wrap to negative.
    /// </summary>
    [GhostField] public int Credits;
}

/// <summary>
/// Network-enabled
/// mineral inventory
/// components
/// </summary>
[GhostComponent]
public struct PlayerMinerals : IComponentData
{
    /// <summary>
    /// There is one field per MineralType. A new mineral needs a field here.
    /// </summary>
    [GhostField] public int Iron;
    [GhostField] public int Copper;
    [GhostField] public int Gold;
    [GhostField] public int Crystal;
    [GhostField] public int Diamond;
    [GhostField] public int Emerald;
    [GhostField] public int Uranium;
    [GhostField] public int Titanium;
}

/// <summary>
/// Network-enabled
/// player item inventory
/// </summary>
[GhostComponent]
public struct PlayerItems : IComponentData
{
    [GhostField] public int Saplings;
}

/// <summary>
/// Network-enabled
/// player leveling
/// </summary>
[GhostComponent]
public struct PlayerLevel : IComponentData
{
    [GhostField] public int CurrentLevel;
    [GhostField] public int CurrentXP;
    [GhostField] public int XPRequiredForNextLevel;
}

/// <summary>
/// Network-enabled
/// player experience
/// tracking
/// </summary>
[GhostComponent]
public struct PlayerExperience : IComponentData
{
    [GhostField] public int TotalXP;
    [GhostField] public int XPFromQuests;
    [GhostField] public int XPFromKills;
}

/// <summary>
/// Network-enabled
/// player position
/// component
/// </summary>
[GhostComponent]
public struct PlayerPosition : IComponentData
{
    [GhostField] public float3 Position;
}

/// <summary>
/// Network-enabled
/// player health for death
/// state sync
/// </summary>
[GhostComponent]
public struct PlayerHealth : IComponentData
{
    [GhostField] public float MaxHealth;
    [GhostField] public float CurrentHealth;
    [GhostField] public byte IsDead; // Changed from bool to byte for ghost sync
}

/// <summary>
/// Cached grounded state for kinematic character controller - used by animation system
/// </summary>
[GhostComponent]
public struct GroundedCache : IComponentData
{
    [GhostField] public bool IsGrounded;
    [GhostField] public float LastCheckTime;
}

/// <summary>
/// Player animation state for network sync (speed, jump, grounded, emotes)
/// </summary>
[GhostComponent]
public struct PlayerAnimationState : IComponentData
{
    [GhostField] public float Speed;
    [GhostField] public byte IsJumping;    // Changed from bool to byte for ghost sync
    [GhostField] public byte IsGrounded;   // Changed from bool to byte for ghost sync
    [GhostField] public byte Emote1;       // Changed from bool to byte for ghost sync
}

/// <summary>
/// Player animation input tracking - prevents overwriting during combat/actions
/// </summary>
public struct PlayerInputTracker : IComponentData
{
    /// <summary>
    /// No GhostComponent, so this stays local to each world and is never sent.
    /// </summary>
    public float LastInputTime;
    public bool JumpConsumed;
    public float JumpingRemaining;
    public float JumpCooldown;
    public bool IsJumping; // Track jumping state to combine with movement speed (like Brawler)
    public bool SpeedReset; // Track if speed was reset to zero to prevent overwriting
}

#endregion

#region RPCs

/// <summary>
/// RPC for player
/// input from client
/// </summary>
public struct PlayerInputRpc : IRpcCommand
{
    public float Horizontal;  // A/D for left/right movement
    public float Vertical;    // W/S for forward/backward movement
    public float MouseX;
    public float MouseY;
    /// <summary>
    /// RPCs are delivered reliably, so a jump press is neither lost nor repeated.
    /// </summary>
    public bool Jump;
    public bool Run;
    public bool Emote1;       // UI Number 1 - Emote/Dance
}

#endregion
