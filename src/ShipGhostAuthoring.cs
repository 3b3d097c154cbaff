using Unity.Entities;
using Unity.Collections;
using UnityEngine;

/// <summary>
/// Ship Ghost Authoring - Sets up ship entity for multiplayer
/// </summary>
public class ShipGhostAuthoring : MonoBehaviour
{
    [Tooltip("Default ship ID (will be replaced by server at runtime)")]
    public string defaultShipID = "UNKNOWN";

    public class Baker : Baker<ShipGhostAuthoring>
    {
        /// <summary>
        /// ShipOwner starts from defaultShipID. ShipInput and ShipSpeed are added with default
        /// values.
        /// </summary>
        public override void Bake(ShipGhostAuthoring authoring)
        {
            // Dynamic keeps the transform so the ship can move at runtime.
            var entity = GetEntity(TransformUsageFlags.Dynamic);

            // Add ship tag
            AddComponent<Ship>(entity);

            // Add ship owner component
            AddComponent(entity, new ShipOwner
            {
                ShipID = new FixedString64Bytes(authoring.defaultShipID)
            });

            // Add ship input component
            AddComponent<ShipInput>(entity);

            // Add ship speed component
            AddComponent<ShipSpeed>(entity);
        }
    }
}
