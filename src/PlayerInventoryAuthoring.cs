/*
 * Bakes the Inspector start values into three components on one dynamic entity: credits into
 * PlayerInventoryData, the eight mineral counts into PlayerMinerals, and PlayerItems with Saplings
 * fixed at zero.
 */
using Unity.Entities;
using UnityEngine;

public class PlayerInventoryAuthoring : MonoBehaviour
{
    public int startCredits;
    public int startIron;
    public int startCopper;
    public int startGold;
    public int startCrystal;
    public int startDiamond;
    public int startEmerald;
    public int startUranium;
    public int startTitanium;

    public class Baker : Baker<PlayerInventoryAuthoring>
    {
        public override void Bake(PlayerInventoryAuthoring authoring)
        {
            // Dynamic usage keeps transform components on the entity so it can move at runtime.
            var entity = GetEntity(TransformUsageFlags.Dynamic);

            AddComponent(entity, new PlayerInventoryData { Credits = authoring.startCredits });
            AddComponent(entity, new PlayerMinerals
            {
                Iron = authoring.startIron,
                Copper = authoring.startCopper,
                Gold = authoring.startGold,
                Crystal = authoring.startCrystal,
                Diamond = authoring.startDiamond,
                Emerald = authoring.startEmerald,
                Uranium = authoring.startUranium,
                Titanium = authoring.startTitanium
            });
            // Saplings have no authoring field, so every baked player starts with none.
            AddComponent(entity, new PlayerItems { Saplings = 0 });
        }
    }
}
