/*
 * Holds a fixed, in-code catalog of quest definitions and map zones, filled once before the first
 * scene loads. Quests live in a private dictionary keyed by FixedString64Bytes and are read
 * through TryGet or Get. Zones are registered by string id and then copied into three parallel
 * arrays, so that index i in ZoneIds, ZonePositions and ZoneRadii describes the same zone. That
 * copy is a snapshot taken once, so zones added to QuestZones later are not reflected in the
 * arrays.
 */
using System.Collections.Generic;
using Unity.Collections;
using Unity.Mathematics;
using UnityEngine;

public static class QuestDefinitions
{
    /// <summary>
    /// The setters are private, and the arrays stay null until CacheZones runs during Initialize.
    /// </summary>
    public static string[] ZoneIds {get; private set;}
    public static float3[] ZonePositions {get; private set;}
    public static float[] ZoneRadii {get; private set;}
    private static Dictionary<FixedString64Bytes, QuestDefinition> quests
        = new Dictionary<FixedString64Bytes, QuestDefinition>();

    /// <summary>
    /// This field is public and writable, but only the entries present when CacheZones ran appear
    /// in the zone arrays.
    /// </summary>
    public static Dictionary<string, QuestZone> QuestZones = new Dictionary<string, QuestZone>();
    private static bool _zonesCached = false;

    /// <summary>
    /// BeforeSceneLoad makes the data ready before any scene object or system reads it. Zones must
    /// be registered before CacheZones, or the arrays come out empty.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void Initialize()
    {
        RegisterAllQuests();
        RegisterAllZones();
        CacheZones();
    }

    static void CacheZones()
    {
        // The flag makes caching one-shot, so a second call keeps the first snapshot.
        if (_zonesCached) return;
        ZoneIds        = new string[QuestZones.Count];
        ZonePositions  = new float3[QuestZones.Count];
        ZoneRadii      = new float[QuestZones.Count];

        // Array order follows dictionary enumeration. With only "avelorn" registered, index 0
        // holds that id, position (498, -658, 263) and radius 100.
        int i = 0;
        foreach (var kvp in QuestZones)
        {
            ZoneIds[i]       = kvp.Key;
            ZonePositions[i] = kvp.Value.Position;
            ZoneRadii[i]     = kvp.Value.Radius;
            i++;
        }
        _zonesCached = true;
    }

    static void RegisterAllZones()
{
    // The dictionary key and ZoneId are the same string, and the REACH objective below targets
    // this id.
    QuestZones["avelorn"] = new QuestZone
    {
        ZoneId   = "avelorn",
        Position = new float3(498f, -658f, 263f),
        Radius   = 100f
    };
}

    static void RegisterAllQuests()
    {
        Register(new QuestDefinition
        {
            QuestId          = "welcome_to_havenreach",
            QuestName        = "A New Horizon",
            Description      = "Welcome to Havenreach. Find your way to Avelorn.",
            RequiredLevel    = 1,
            PrerequisiteQuestId = "",
            RewardXP         = 25,
            RewardCredits    = 2,
            Objectives = new ObjectiveDefinition[]
            {
                new ObjectiveDefinition
                {
                    // The TargetId "avelorn" is the same string as the zone key registered in
                    // RegisterAllZones.
                    ObjectiveId    = "reach_avelorn",
                    Description    = "Reach Avelorn",
                    RequiredAmount = 1,
                    EventType      = "REACH",
                    TargetId       = "avelorn"
                }
            }
        });

        Register(new QuestDefinition
        {
            QuestId          = "talk_to_reeya",
            QuestName        = "Meet the Trader",
            Description      = "Speak with Reeya, the Mineral Trader.",
            RequiredLevel    = 1,
            PrerequisiteQuestId = "",
            RewardXP         = 20,
            RewardCredits    = 10,
            Objectives = new ObjectiveDefinition[]
            {
                new ObjectiveDefinition
                {
                    // Unlike the REACH objective, TALK objectives target NPC ids rather than zone
                    // ids.
                    ObjectiveId    = "talk_to_npc_reeya",
                    Description    = "Talk to Reeya the Trader",
                    RequiredAmount = 1,
                    EventType      = "TALK",
                    TargetId       = "npc_reeya"
                }
            }
        });
        
        Register(new QuestDefinition
{
    QuestId             = "a_message_for_father",
    QuestName           = "A Message for Father",
    Description         = "Jack has been working late in Timberhold. He asks you to find his father and let him know he may be late for dinner.",
    RequiredLevel       = 1,
    PrerequisiteQuestId = "",
    RewardXP            = 20,
    RewardCredits       = 5,
    Objectives = new ObjectiveDefinition[]
    {
        new ObjectiveDefinition
        {
            ObjectiveId    = "deliver_message_to_father",
            Description    = "Deliver Jack's message to his father",
            RequiredAmount = 1,
            EventType      = "TALK",
            TargetId       = "npc_jack_father"
        }
    }
});
    }

    static void Register(QuestDefinition quest)
    {
        // Assigning through the indexer means a repeated QuestId replaces the earlier definition
        // instead of throwing.
        quests[new FixedString64Bytes(quest.QuestId)] = quest;
    }

    public static bool TryGet(FixedString64Bytes questId, out QuestDefinition definition)
        => quests.TryGetValue(questId, out definition);

    /// <summary>
    /// An unknown id throws KeyNotFoundException here. TryGet is the lookup that reports a missing
    /// quest by returning false.
    /// </summary>
    public static QuestDefinition Get(FixedString64Bytes questId)
        => quests[questId];
}
