/*
 * Server system that turns each in-game connection marked PlayerReadyToSpawn into a player
 * character. For each connection it skips accounts that PlayerDatabaseSystem reports as being
 * deleted. Otherwise it loads any saved position and inventory, instantiates the GamePrefabs ghost
 * owned by that NetworkId, and attaches health, level, inventory, input, animation and physics
 * components. The connection is then pointed at the character through CommandTarget and tagged
 * PlayerSpawned. All changes are recorded in one command buffer and played back after the query
 * loop.
 */
using Unity.Entities;
using Unity.Transforms;
using Unity.Physics;
using Unity.Physics.Systems;
using Unity.NetCode;
using Unity.Mathematics;
using Unity.Burst;
using Unity.Collections;
using UnityEngine;
using Collider = Unity.Physics.Collider;

[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
[UpdateInGroup(typeof(SimulationSystemGroup))]
public partial class SpawnSystem : SystemBase
{
    /// <summary>
    /// Static, so one capsule blob is built once and shared by every character any SpawnSystem
    /// instance spawns.
    /// </summary>
    static BlobAssetReference<Collider> _capsuleCollider;
    private PlayerDatabaseSystem _playerDb;

    [UnityEngine.Scripting.PreserveAttribute]
    protected override void OnCreate()
    {
        // Uses the existing PlayerDatabaseSystem, or creates one in this world.
        _playerDb = World.GetExistingSystemManaged<PlayerDatabaseSystem>();
        if (_playerDb == null)
        {
            _playerDb = World.GetOrCreateSystemManaged<PlayerDatabaseSystem>();
        }

        if (!_capsuleCollider.IsCreated)
        {
            float radius = 0.2f;
            float height = 2.0f;
            float yOffset = 1.0f;
            // With height 2 and offset 1, the segment runs from y = 0 to y = 2. With radius 0.2,
            // the capsule spans y = -0.2 to 2.2 relative to the entity's origin.
            _capsuleCollider = Unity.Physics.CapsuleCollider.Create(new CapsuleGeometry
            {
                Vertex0 = new float3(0, -height/2f + yOffset, 0),
                Vertex1 = new float3(0, height/2f + yOffset, 0),
                Radius = radius
            }, Unity.Physics.CollisionFilter.Default);
        }
    }

    [UnityEngine.Scripting.PreserveAttribute]
    protected override void OnDestroy()
    {
        if (_capsuleCollider.IsCreated)
        {
            _capsuleCollider.Dispose();
        }
    }

    [UnityEngine.Scripting.PreserveAttribute]
    protected override void OnUpdate()
    {
        // Retries the lookup each frame; without the database, no spawning happens.
        if (_playerDb == null)
        {
            _playerDb = World.GetExistingSystemManaged<PlayerDatabaseSystem>();
            if (_playerDb == null)
            {
                return;
            }
        }

        // Spawning needs the GamePrefabs singleton baked from NetworkSpawner, with a non-null
        // ghost prefab in it.
        if (!SystemAPI.HasSingleton<GamePrefabs>())
            return;

        var gamePrefabs = SystemAPI.GetSingleton<GamePrefabs>();
        if (gamePrefabs.GhostPrefab == Entity.Null)
            return;

        var ecb = new EntityCommandBuffer(Allocator.TempJob);
        // Without a SpawnPositionData singleton, players who have no saved position start at the
        // world origin.
        float3 spawnOrigin = float3.zero;
        if (SystemAPI.TryGetSingleton<SpawnPositionData>(out var spawnData))
        {
            spawnOrigin = spawnData.Value;
        }

        // A connection must have PlayerReadyToSpawn and NetworkStreamInGame and must lack
        // PlayerSpawned. The tag added at the end of the loop removes it from later updates.
        foreach (var (networkId, selectionData, connectionEntity) in
            SystemAPI.Query<RefRO<NetworkId>, RefRO<CharacterSelectionData>>()
            .WithAll<PlayerReadyToSpawn, NetworkStreamInGame>()
            .WithNone<PlayerSpawned>()
            .WithEntityAccess())
        {
            // A blocked connection stays untagged, so it is checked again on the next update.
            if (_playerDb.IsAccountDeleting(selectionData.ValueRO.AccountId))
            {
                UnityEngine.Debug.LogWarning($"[Spawn] Blocked account pending deletion: {selectionData.ValueRO.AccountId}");
                continue;
            }

            float3 spawnPos = spawnOrigin;
            quaternion spawnRot = quaternion.identity;

            int savedCredits = 0;
            int savedIron = 0;
            int savedCopper = 0;
            int savedGold = 0;
            int savedCrystal = 0;
            int savedDiamond = 0;
            int savedEmerald = 0;
            int savedUranium = 0;
            int savedTitanium = 0;

            if (_playerDb.TryGetPlayer(selectionData.ValueRO.AccountId, out var savedPlayer))
            {
                // A saved position of exactly (0,0,0) counts as no position. That player gets the
                // spawn origin and identity rotation, while credits and minerals still load.
                if (!math.all(savedPlayer.Position == float3.zero))
                {
                    spawnPos = savedPlayer.Position;
                    spawnRot = savedPlayer.Rotation;
                }
                savedCredits = savedPlayer.Credits;
                savedIron = savedPlayer.Iron;
                savedCopper = savedPlayer.Copper;
                savedGold = savedPlayer.Gold;
                savedCrystal = savedPlayer.Crystal;
                savedDiamond = savedPlayer.Diamond;
                savedEmerald = savedPlayer.Emerald;
                savedUranium = savedPlayer.Uranium;
                savedTitanium = savedPlayer.Titanium;
            }

            var characterEntity = ecb.Instantiate(gamePrefabs.GhostPrefab);
            // SetComponent, unlike AddComponent, requires the prefab to already have
            // LocalTransform; PlayerHealth below is set the same way.
            ecb.SetComponent(characterEntity, LocalTransform.FromPositionRotation(spawnPos, spawnRot));
            // GhostOwner ties the character to this connection's NetworkId.
            ecb.AddComponent(characterEntity, new GhostOwner { NetworkId = networkId.ValueRO.Value });
            ecb.AddComponent(characterEntity, new CharacterSelectionData
            {
                CharacterName = selectionData.ValueRO.CharacterName,
                VisualName = selectionData.ValueRO.VisualName,
                AccountId = selectionData.ValueRO.AccountId
            });
            ecb.AddComponent(characterEntity, new PlayerVisualData
            {
                VisualName = selectionData.ValueRO.VisualName
            });
            ecb.SetComponent(characterEntity, new PlayerHealth
            {
                MaxHealth = 100f,
                CurrentHealth = 100f,
                IsDead = 0
            });
            // A level 1 character stores the XP needed to reach level 2.
            ecb.AddComponent(characterEntity, new PlayerLevel
            {
                CurrentLevel = 1,
                CurrentXP = 0,
                XPRequiredForNextLevel = LevelDefinitions.GetXPRequiredForLevel(2)
            });
            ecb.AddComponent(characterEntity, new PlayerExperience
            {
                TotalXP = 0,
                XPFromQuests = 0,
                XPFromKills = 0
            });
            ecb.AddComponent(characterEntity, PlayerStats.Default);
            ecb.AddComponent(characterEntity, new PlayerInventoryData
            {
                Credits = savedCredits
            });
            ecb.AddComponent(characterEntity, new PlayerMinerals
            {
                Iron = savedIron,
                Copper = savedCopper,
                Gold = savedGold,
                Crystal = savedCrystal,
                Diamond = savedDiamond,
                Emerald = savedEmerald,
                Uranium = savedUranium,
                Titanium = savedTitanium
            });
            ecb.AddComponent(characterEntity, new PlayerInputTracker
            {
                LastInputTime = 0f,
                SpeedReset = false,
                JumpConsumed = false,
                JumpingRemaining = 0f
            });
            ecb.AddComponent(characterEntity, new GroundedCache
            {
                IsGrounded = true,
                LastCheckTime = 0f
            });
            ecb.AddComponent(characterEntity, new PlayerAnimationState
            {
                Speed = 0f,
                IsGrounded = 1,
                IsJumping = 0
            });
            ecb.AddComponent(characterEntity, new PhysicsVelocity
            {
                Linear = float3.zero,
                Angular = float3.zero
            });
            // Unit-sphere mass properties with mass 1. Zeroing the inverse inertia on X and Z lets
            // physics rotate the character only around the vertical axis.
            var playerPhysicsMass = PhysicsMass.CreateDynamic(MassProperties.UnitSphere, 1f);
            playerPhysicsMass.InverseInertia = new float3(0f, 1f, 0f);
            ecb.AddComponent(characterEntity, playerPhysicsMass);
            ecb.AddComponent(characterEntity, new PhysicsGravityFactor { Value = 1f });
            ecb.AddComponent(characterEntity, new PhysicsDamping { Linear = 0.05f, Angular = 0.05f });
            // All characters reference the same static collider blob.
            ecb.AddComponent(characterEntity, new PhysicsCollider { Value = _capsuleCollider });
            ecb.AddSharedComponent(characterEntity, new PhysicsWorldIndex());
            // CommandTarget routes the connection's input commands to the new character.
            ecb.SetComponent(connectionEntity, new CommandTarget { targetEntity = characterEntity });
            ecb.AddComponent<PlayerSpawned>(connectionEntity);
        }

        // Playback happens after the loop because structural changes are not allowed while the
        // query is being iterated.
        ecb.Playback(EntityManager);
        ecb.Dispose();
    }
}
