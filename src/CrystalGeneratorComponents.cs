using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;


/// <summary>
/// Component with pointer to the ObjectID (from GameObject authoring)
/// This bridges authoring GameObject to ECS singleton
/// </summary>
public struct CrystalAuthoringRef : IComponentData
{
    public int ObjectID;
}

public struct NeedRegeneration : IComponentData
{
}

/// <summary>
/// Every field is a GhostField, so all of these settings replicate with the ghost.
/// </summary>
[GhostComponent]
public struct CrystalGeneratorData : IComponentData
{
    // you can sync small, component-level settings via the singleton too
    // but not needed if we use the spawned entities to carry data
    [GhostField]
    public int MaxCrystals;
    
    /// <summary>
    /// Each Min/Max pair bounds a range, so Min should not exceed Max.
    /// </summary>
    [GhostField]
    public float MinSize;
    
    [GhostField]
    public float MaxSize;

    [GhostField]
    public float Height;
    
    [GhostField]
    public int MinFaces;
    
    [GhostField]
    public int MaxFaces;

    [GhostField]
    public float SurfaceOffset;
    
    [GhostField]
    public bool AddLight;
    
    [GhostField]
    public bool Flicker;

    /// <summary>
    /// These four mirror MiningTrigger's DetectionRadius, Cooldown, MinMinerals and MaxMinerals.
    /// Change them together.
    /// </summary>
    [GhostField]
    public float DetectionRadius;

    [GhostField]
    public float MiningCooldown;

    [GhostField]
    public int MinMinerals;

    [GhostField]
    public int MaxMinerals;
}
