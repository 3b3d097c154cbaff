using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;

using Unity.NetCode;
using Unity.Transforms;
using Unity.Collections.LowLevel.Unsafe;

/// <summary>
/// Values are set explicitly and sent as a byte in synced fields, so server and client must share
/// this numbering, and at most 256 states fit.
/// </summary>
public enum AnimationState : byte
{
    Idle = 0,
    Walk = 1,
    Running = 2,
    Attack = 3,
    Hit = 4,
    Death = 5
}

// Animation State Component - Synced
[GhostComponent(PrefabType = GhostPrefabType.Client | GhostPrefabType.Server, SendDataForChildEntity = false)]
public struct AnimationStateComponent : IComponentData
{
    [GhostField] public AnimationState CurrentState;
    [GhostField] public AnimationState PreviousState;
    /// <summary>
    /// Quantization 100 sends state time in hundredths: 1.25 seconds travels as the integer 125, so
    /// anything finer is lost on clients.
    /// </summary>
    [GhostField(Quantization = 100)] public float StateTime; // How long in current state
    [GhostField] public int CurrentAnimationIndex; // Which animation clip to play
}

// Previous animation state for change detection (client only)
public struct PreviousAnimationState : IComponentData
{
    /// <summary>
    /// These fields carry no GhostField, so they are never replicated and can be compared locally
    /// against the synced animation state.
    /// </summary>
    public AnimationState State;
    public int AnimationIndex;
    public float Speed;
    public quaternion LastRotation;
    public float3 LastPosition;
    public int FirstFrame; // Track first animation frame to avoid warning
}

// Animation timing component
public struct AnimationTimer : IComponentData
{
    public float FrameTime;
    public float CurrentFrame;
    public int TotalFrames;
    public bool Loop;
}

// Animation state tracking for triggering effects
public struct AnimationStateTracker : IComponentData
{
    public AnimationState PreviousState;
    public float StateTime;  // How long in current state
    public Entity LastPositionRef;  // Cache the position entity we looked up
}

// Weapon trail effect component
public struct WeaponTrail : IComponentData
{
    public int WeaponType; // 0=sword, 1=axe, 2=claws, etc.
    public bool IsActive;
}

// Physics-based hit effect component
public struct HitEffect : IComponentData
{
    public float Intensity; // Damage amount affects intensity
    public float StunTime;   // Stun duration
    public float KnockbackForce; // Physics knockback force
}

// Health effect tracking for flash effects
public struct HealthEffects : IComponentData
{
    public float RecentDamage;  // Detect damage flash
    public float RecentHealing; // Detect healing flash
    public float EffectTime;    // How long effect lasts
}

// Health change detection component
public struct HealthChangeDetector : IComponentData
{
    public float PreviousHealth;
    public float LastHitTime;
    public bool IsFirstUpdate;
}

// Script rate-limiting component
public struct ScriptRateLimit : IComponentData
{
    public float LastHitExecutionTime;   // Track when hit script was last run
    public float LastDeathExecutionTime; // Track when death script was last run
}
