/*
 * Each update gathers every entity that has CharacterSelectionData and LocalTransform, then checks
 * it against two sets of zones. For the QuestDefinitions zones, a set of (entity, zone index)
 * pairs records who is inside, so a REACH QuestEvent entity is queued through the command buffer
 * only on entry, and leaving removes the pair. For the zones in _zones, a character inside calls
 * QuestGiverSystem.TryGrantQuest, limited per character name by a 10-second cooldown. Nothing runs
 * while QuestGiverSystem does not exist.
 */
using Unity.Entities;
using Unity.Transforms;
using Unity.Mathematics;
using Unity.Collections;

/// <summary>
/// Detects players entering quest-granting zones and auto-grants quests.
/// Uses hardcoded zone definitions.
/// </summary>
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation, WorldSystemFilterFlags.Default)]
public partial class ZoneQuestSystem : SystemBase
{
    private EntityCommandBufferSystem _ecbSystem;
    private NativeList<ZoneData> _zones;
    /// <summary>
    /// Keyed by character name rather than entity, so characters sharing a name share one cooldown.
    /// The value is the elapsed time of the last grant attempt.
    /// </summary>
    private NativeHashMap<FixedString64Bytes, float> _cooldowns;
    private float _currentTime;
    /// <summary>
    /// The characters inside each zone of QuestDefinitions, by zone index, so that only entering
    /// a zone makes a REACH event.
    /// </summary>
    private System.Collections.Generic.HashSet<(Entity, int)> _inQuestZones = new();

    protected override void OnCreate()
    {
        _ecbSystem = World.GetOrCreateSystemManaged<BeginSimulationEntityCommandBufferSystem>();
        _zones = new NativeList<ZoneData>(Allocator.Persistent);
        // The 10 is only the starting capacity, not a limit on entries.
        _cooldowns = new NativeHashMap<FixedString64Bytes, float>(10, Allocator.Persistent);

        // Quest giver zones
        _zones.Add(new ZoneData
        {
            Position = new float3(468f, -697f, 272f),
            Radius = 20f,
            QuestId = new FixedString64Bytes("talk_to_reeya")
        });
    }

    protected override void OnDestroy()
    {
        _zones.Dispose();
        _cooldowns.Dispose();
    }

    protected override void OnUpdate()
    {
        _currentTime = (float)SystemAPI.Time.ElapsedTime;

        // Get QuestGiverSystem
        var questGiverSystem = World.GetExistingSystemManaged<QuestGiverSystem>();
        // Returning here skips the zone checks entirely, so the inside-zone set and the cooldowns
        // stay unchanged for that frame.
        if (questGiverSystem == null) return;

        // Collect all characters
        var players = new NativeList<PlayerData>(Allocator.Temp);
        foreach (var (charData, transform, entity) in
            SystemAPI.Query<RefRO<CharacterSelectionData>, RefRO<LocalTransform>>()
            .WithEntityAccess())
        {
            players.Add(new PlayerData
            {
                Entity = entity,
                Name = charData.ValueRO.CharacterName,
                Position = transform.ValueRO.Position
            });
        }

        var ecb = _ecbSystem.CreateCommandBuffer();
        // Check each player against each zone
        for (int p = 0; p < players.Length; p++)
        {
            var player = players[p];

            // Entering a zone of QuestDefinitions (edge inclusive) is a REACH event with the zone id
            // as its target.
            for (int z = 0; z < QuestDefinitions.ZoneIds.Length; z++)
            {
                // A distance equal to the radius counts as inside. HashSet.Add returns true only
                // for a new pair, so a character who stays inside raises no further events.
                if (math.distance(player.Position, QuestDefinitions.ZonePositions[z]) > QuestDefinitions.ZoneRadii[z])
                    _inQuestZones.Remove((player.Entity, z));
                else if (_inQuestZones.Add((player.Entity, z)))
                    ecb.AddComponent(ecb.CreateEntity(), new QuestEvent
                    {
                        EventType = "REACH", TargetId = QuestDefinitions.ZoneIds[z], Amount = 1, SourceEntity = player.Entity
                    });
            }

            // The cooldown is per name, not per zone, so a grant in one zone also blocks the other
            // zones for 10 seconds.
            for (int z = 0; z < _zones.Length; z++)
            {
                var zone = _zones[z];
                float distance = math.distance(player.Position, zone.Position);

                if (distance > zone.Radius)
                    continue;

                // Check cooldown (10 seconds)
                if (_cooldowns.TryGetValue(player.Name, out float lastTrigger))
                {
                    // Example: last trigger at 3.0 and now at 12.5 gives 9.5, which is under 10,
                    // so the zone is skipped. At 13.0 the grant runs and the stored time becomes
                    // 13.0.
                    if (_currentTime - lastTrigger < 10f)
                        continue;
                }

                // Update cooldown
                _cooldowns[player.Name] = _currentTime;

                // Grant quest
                questGiverSystem.TryGrantQuest(player.Entity, zone.QuestId.ToString());
            }
        }

        players.Dispose();
    }

    private struct ZoneData
    {
        public float3 Position;
        public float Radius;
        public FixedString64Bytes QuestId;
    }

    private struct PlayerData
    {
        public Entity Entity;
        public FixedString64Bytes Name;
        public float3 Position;
    }
}
