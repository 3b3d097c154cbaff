using UnityEngine;
using Unity.Entities;

/// <summary>
/// Multi-Resource Crystal Generator - Configure per-instance in Inspector
/// Each generator can be set to its own mineral type individually
/// </summary>
public class CrystalGeneratorAuthoring : MonoBehaviour
{
    /// <summary>
    /// The client tells deposits apart only by this value, so two deposits sharing an id look like
    /// one target.
    /// </summary>
    public int resourceId;
    public MineralType mineralType = MineralType.Crystal;
    /// <summary>
    /// Both start at 15000, so a deposit begins full.
    /// </summary>
    public long initialMinerals = 15000;
    public long maxMinerals = 15000;

    public float detectionRadius = 10f;
    /// <summary>
    /// This is baked into MiningTrigger.Cooldown; the client system keeps its own fixed 3-second
    /// interval.
    /// </summary>
    public float miningCooldown = 3f;      // 3 secunde între mining-uri
    /// <summary>
    /// Per-hit range is 1 to 2; minMinerals should not exceed maxMineralsPerHit.
    /// </summary>
    public int minMinerals = 1;             // Minimum minerale per hit
    public int maxMineralsPerHit = 2;       // Maximum minerale per hit

    class Baker : Baker<CrystalGeneratorAuthoring>
    {
        public override void Bake(CrystalGeneratorAuthoring authoring)
        {
            var entity = GetEntity(TransformUsageFlags.Dynamic);

            // Core mineral data (per-instance mineral type)
            AddComponent(entity, new MineralResource
            {
                ResourceId = authoring.resourceId,
                AvailableMinerals = authoring.initialMinerals,
                MaxMinerals = authoring.maxMinerals,
                MineralTypeByte = (byte)authoring.mineralType,  // Folosește mineralul din Inspector
                CrystalCount = 0
            });

            // Console detection reference
            AddComponent(entity, new CrystalAuthoringRef
            {
                ObjectID = authoring.GetInstanceID()
            });

            // Mining trigger configuration
            AddComponent(entity, new MiningTrigger
            {
                DetectionRadius = authoring.detectionRadius,
                Cooldown = authoring.miningCooldown,
                MinMinerals = authoring.minMinerals,
                MaxMinerals = authoring.maxMineralsPerHit,
                CurrentCooldown = 0
            });

            // Position for mineral zone detection
            AddComponent(entity, new MineralPosition
            {
                Value = authoring.transform.position
            });

            // Regeneration tag
            AddComponent<NeedRegeneration>(entity);
        }
    }
}
