/*
 * Declares the player-side ECS components: field-less tag components that mark stages such as
 * registration, spawning, saving and quest loading, plus small data components for ship boarding,
 * quest history, mining triggers, prefab lookup and replicated character details.
 */
using Unity.Entities;
using Unity.NetCode;
using Unity.Collections;
using Unity.Mathematics;

public struct AdminAuthorization : IComponentData
{
}

public struct AssignedToPlayer : IComponentData
{
    public Entity PlayerEntity;
}

public struct AuthCredentials : IComponentData
{
    public FixedString64Bytes Username;
    public FixedString64Bytes Password;
}

public struct AuthenticatedAccount : IComponentData
{
    public FixedString64Bytes Username;
}

/// <summary>
/// Up to 10 AvailableQuest elements are stored inside the entity's chunk, and beyond that the
/// buffer moves to heap memory.
/// </summary>
[InternalBufferCapacity(10)]
public struct AvailableQuest : IBufferElementData
{
    public FixedString64Bytes QuestId;
}

public struct BoardingPad : IComponentData
{
}

public struct BoardingState : IComponentData
{
    public byte IsControlling;
    public Entity ShipEntity;
}

/// <summary>
/// Each element takes about 72 bytes (a 64-byte string plus an 8-byte long), so a capacity of 50
/// reserves roughly 3600 bytes of chunk space for every entity that has this buffer.
/// </summary>
[InternalBufferCapacity(50)]
public struct CompletedQuest : IBufferElementData
{
    public FixedString64Bytes QuestId;
    public long CompletedTimestamp;
}

[GhostComponent]
public struct CharacterSelectionData : IComponentData
{
    [GhostField] public FixedString64Bytes CharacterName;
    [GhostField] public FixedString64Bytes VisualName;
    [GhostField] public FixedString64Bytes AccountId;
    /// <summary>
    /// Quest text uses 128-byte fixed strings that hold up to 125 UTF-8 bytes, while names and ids
    /// use 64-byte ones that hold 61.
    /// </summary>
    [GhostField] public FixedString128Bytes ActiveQuestId;
    [GhostField] public FixedString128Bytes ActiveQuestName;
    [GhostField] public int ActiveQuestObjectiveCurrent;
    [GhostField] public int ActiveQuestObjectiveRequired;
    [GhostField] public FixedString128Bytes ActiveQuestObjectiveDesc;
    [GhostField] public int PlayerLevel;
    [GhostField] public int PlayerCurrentXP;
    [GhostField] public int PlayerTotalXP;
}

public struct GamePrefabs : IComponentData
{
    public Entity GhostPrefab;
}

public struct InventoryInitialized : IComponentData
{
}

[GhostComponent]
public struct IsInShip : IComponentData
{
    [GhostField] public Entity ShipEntity;
    [GhostField] public float3 LocalOffset;
}

public struct LandingPadSpawnPoint : IComponentData
{
    public int Value;
}

public struct MeshBlob
{
    public BlobArray<float3> Vertices;
    public BlobArray<float3> Normals;
    public BlobArray<int> Triangles;
}

[GhostComponent]
public struct MiningTrigger : IComponentData
{
    [GhostField] public float DetectionRadius;
    [GhostField] public float Cooldown;
    [GhostField] public int MinMinerals;
    [GhostField] public int MaxMinerals;
    /// <summary>
    /// CurrentCooldown is replicated like the settings above, so clients receive its changing value
    /// along with the fixed Cooldown.
    /// </summary>
    [GhostField] public float CurrentCooldown;
}

public struct NeedsQuestSave : IComponentData
{
}

public struct NeedsSave : IComponentData
{
}

public struct PendingAuthRequest : IComponentData
{
}

public struct PlantableGround : IComponentData
{
}

public struct PlayerReadyToSpawn : IComponentData
{
}

public struct PlayerRegisteredTag : IComponentData
{
}

public struct PlayerSpawned : IComponentData
{
}

public struct PlayerVisualSpawned : IComponentData
{
}

public struct QuestDataLoaded : IComponentData
{
}

public struct Ship : IComponentData
{
}

public struct TerrainTag : IComponentData
{
}

public struct TreeRegistry : IComponentData
{
}

public struct UnboardingPad : IComponentData
{
}
