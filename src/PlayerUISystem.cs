using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using UnityEngine;

/// <summary>
/// Client-side system that updates player health and level UI.
/// Polls PlayerHealth and PlayerLevel components from local player entity.
/// </summary>
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class PlayerUISystem : SystemBase
{
    /// <summary>
    /// Cached across frames and looked up again when it is still null or the entity no longer
    /// exists, such as after the ghost despawns.
    /// </summary>
    private Entity localPlayerEntity;

    protected override void OnUpdate()
    {
        // Check if we have a local player
        if (!SystemAPI.HasSingleton<NetworkId>())
            return;

        // Find local player if not found yet
        if (localPlayerEntity == Entity.Null || !EntityManager.Exists(localPlayerEntity))
        {
            localPlayerEntity = GetLocalPlayerEntity();
            if (localPlayerEntity == Entity.Null)
                return;
        }

        // Get PlayerHealth component
        if (!EntityManager.HasComponent<PlayerHealth>(localPlayerEntity))
            return;

        // Get CharacterSelectionData component
        if (!EntityManager.HasComponent<CharacterSelectionData>(localPlayerEntity))
            return;

        // Get PlayerLevel component
        if (!EntityManager.HasComponent<PlayerLevel>(localPlayerEntity))
            return;

        // All three components must be present; if any is missing the frame is skipped, so the UI
        // never gets a partial update.
        var health = EntityManager.GetComponentData<PlayerHealth>(localPlayerEntity);
        var characterData = EntityManager.GetComponentData<CharacterSelectionData>(localPlayerEntity);
        var levelData = EntityManager.GetComponentData<PlayerLevel>(localPlayerEntity);

        string characterName = characterData.CharacterName.ToString();

        // Update UI
        if (PlayerUIManager.Instance != null)
        {
            PlayerUIManager.Instance.UpdateUI(
                characterName,
                health.CurrentHealth,
                health.MaxHealth,
                levelData.CurrentLevel,
                levelData.CurrentXP,
                levelData.XPRequiredForNextLevel - LevelDefinitions.GetXPRequiredForLevel(levelData.CurrentLevel)
            );
        }
    }

    private Entity GetLocalPlayerEntity()
    {
        // Only called after OnUpdate has confirmed the NetworkId singleton exists, which means the
        // connection is established.
        int localNetworkId = SystemAPI.GetSingleton<NetworkId>().Value;

        // The first ghost owned by this connection is returned; if several match, query order
        // decides which one.
        foreach (var (ghostOwner, entity) in SystemAPI.Query<RefRO<GhostOwner>>()
            .WithEntityAccess())
        {
            if (ghostOwner.ValueRO.NetworkId == localNetworkId)
            {
                return entity;
            }
        }

        return Entity.Null;
    }
}
