using Unity.Entities;
using Unity.Transforms;
using Unity.Collections;
using Unity.Mathematics;
using Unity.NetCode;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Target selection system for client.
/// Detects clicks on enemies/NPCs and sets the current target.
/// </summary>
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class TargetingSystem : SystemBase
{
    private Entity localPlayerEntity;
    private Entity currentTarget;
    
    protected override void OnUpdate()
    {
        // Wait for NetworkId to exist (ensures NetCode is initialized)
        if (!SystemAPI.HasSingleton<NetworkId>())
        {
            return;
        }
        
        // Get local player entity if we don't have it yet
        if (localPlayerEntity == Entity.Null)
        {
            localPlayerEntity = GetLocalPlayerEntity();
            if (localPlayerEntity == Entity.Null)
            {
                return; // Don't have player yet
            }
        }
        
        // Handle mouse click for targeting
        var mouse = Mouse.current;
        // Without a mouse this returns early, so the Escape check and the UI refresh are skipped
        // as well.
        if (mouse == null) return;
        
        // Left click to select target
        if (mouse.leftButton.wasPressedThisFrame)
        {
            TryTarget();
        }
        
        // Clear target with Escape key
        var keyboard = Keyboard.current;
        // This runs after the click, so pressing both in the same frame leaves no target.
        if (keyboard != null && keyboard.escapeKey.wasPressedThisFrame)
        {
            ClearTarget();
        }
        
        // Update UI based on current target
        UpdateTargetUI();
    }
    
    private void TryTarget()
    {
        var mainCamera = Camera.main;
        if (mainCamera == null) return;
        
        var mouse = Mouse.current;
        if (mouse == null) return;
        
        Vector2 mousePosition = mouse.position.ReadValue();
        
        // Check if clicking on a target
        // Constants for faster checking
        const float maxTargetDistance = 60f; // Max distance to clicked position
        const float maxTargetDistanceSq = maxTargetDistance * maxTargetDistance;
        const float maxTargetRange = 50f; // Max range from player to target
        // 50 world units from the player, 2500 squared, which avoids a square root per entity.
        const float maxTargetRangeSq = maxTargetRange * maxTargetRange;
        
        // Get player position
        // Re-check player entity if needed (handles reconnection)
        if (localPlayerEntity == Entity.Null || !EntityManager.Exists(localPlayerEntity) || !EntityManager.HasComponent<Unity.Transforms.LocalTransform>(localPlayerEntity))
        {
            localPlayerEntity = GetLocalPlayerEntity();
            if (localPlayerEntity == Entity.Null)
            {
                return; // Can't target without player entity
            }
        }
        
        var playerTransform = EntityManager.GetComponentData<LocalTransform>(localPlayerEntity);
        float3 playerPosition = playerTransform.Position;
        
        Entity closestTarget = Entity.Null;
        // The search radius starts at 60 screen pixels (3600 squared), so only targets drawn
        // within 60 pixels of the click can win. The field then shrinks to the best distance found
        // so far.
        float closestDistanceSq = maxTargetDistanceSq;
        
        // Find closest target from NPCs
        foreach (var (npcTransform, npcStats, npcEntity) in
                 SystemAPI.Query<RefRO<LocalTransform>, RefRO<NPCStats>>()
                 .WithEntityAccess())
        {
            var targetPos = npcTransform.ValueRO.Position;
            
            // Check distance from player (early exit for performance)
            float distanceSq = math.distancesq(playerPosition, targetPos);
            if (distanceSq > maxTargetRangeSq)
                continue;
            
            // Check screen distance from clicked position (do WorldToScreenPoint last as it's expensive)
            Vector3 screenPos = mainCamera.WorldToScreenPoint((Vector3)targetPos + Vector3.up * 1f);
            // A point behind the camera still gets screen x and y, which can land near the cursor.
            // Its z is zero or less, so it is dropped here.
            if (screenPos.z <= 0) continue; // Behind camera
            
            // Use sqrMagnitude instead of Vector2.Distance to avoid sqrt (faster)
            Vector2 targetScreenPos = new Vector2(screenPos.x, screenPos.y);
            float screenDistanceSq = (targetScreenPos - mousePosition).sqrMagnitude;
            
            // The comparison is strict, and NPCs are scanned before players, so on an exact tie
            // the NPC found first keeps the selection.
            if (screenDistanceSq < closestDistanceSq)
            {
                closestDistanceSq = screenDistanceSq;
                closestTarget = npcEntity;
            }
        }
        
        // Also check for players (not self) - similar optimization
        foreach (var (playerTransformRO, playerHealth, playerEntity) in 
                 SystemAPI.Query<RefRO<LocalTransform>, RefRO<PlayerHealth>>()
                 .WithEntityAccess())
        {
            // The local player also carries PlayerHealth, so without this check it could select
            // itself.
            if (playerEntity == localPlayerEntity) continue; // Don't target self
            
            var targetPos = playerTransformRO.ValueRO.Position;
            
            // Check distance from player (early exit for performance)
            float distanceSq = math.distancesq(playerPosition, targetPos);
            if (distanceSq > maxTargetRangeSq)
                continue;
            
            // Check screen distance from clicked position (do WorldToScreenPoint last as it's expensive)
            Vector3 screenPos = mainCamera.WorldToScreenPoint((Vector3)targetPos + Vector3.up * 1f);
            if (screenPos.z <= 0) continue;
            
            // Use sqrMagnitude instead of Vector2.Distance to avoid sqrt (faster)
            Vector2 targetScreenPos = new Vector2(screenPos.x, screenPos.y);
            float screenDistanceSq = (targetScreenPos - mousePosition).sqrMagnitude;
            
            if (screenDistanceSq < closestDistanceSq)
            {
                closestDistanceSq = screenDistanceSq;
                closestTarget = playerEntity;
            }
        }
        
        // A click with nothing in range keeps the previous target. Only Escape, or the target
        // ceasing to exist, clears it.
        if (closestTarget != Entity.Null)
        {
            currentTarget = closestTarget;
        }
    }
    
    private void UpdateTargetUI()
    {
        // The target is checked every frame. A despawned entity resets the selection here and
        // hides the panel.
        if (currentTarget == Entity.Null || !EntityManager.Exists(currentTarget))
        {
            // No target - hide target UI
            TargetUIManager.Instance?.HideTarget();
            currentTarget = Entity.Null;
            return;
        }
        
        // Update UI based on target type
        if (EntityManager.HasComponent<NPCStats>(currentTarget))
        {
            var npcStats = EntityManager.GetComponentData<NPCStats>(currentTarget);
            float healthPercent = npcStats.CurrentHealth / npcStats.MaxHealth;
            TargetUIManager.Instance?.ShowTarget(npcStats.NPCName.ToString(), healthPercent);
        }
        else if (EntityManager.HasComponent<PlayerHealth>(currentTarget))
        {
            var playerHealth = EntityManager.GetComponentData<PlayerHealth>(currentTarget);
            var characterData = EntityManager.GetComponentData<CharacterSelectionData>(currentTarget);
            float healthPercent = playerHealth.CurrentHealth / playerHealth.MaxHealth;
            TargetUIManager.Instance?.ShowTarget(characterData.CharacterName.ToString(), healthPercent);
        }
    }
    
    /// <summary>
    /// Clear current target.
    /// </summary>
    private void ClearTarget()
    {
        currentTarget = Entity.Null;
        TargetUIManager.Instance?.HideTarget();
    }
    
    /// <summary>
    /// Get local player entity using GhostOwner.
    /// </summary>
    private Entity GetLocalPlayerEntity()
    {
        // Wait for NetCode to be initialized
        if (!SystemAPI.HasSingleton<NetworkId>())
        {
            return Entity.Null;
        }
        
        var networkId = SystemAPI.GetSingleton<NetworkId>().Value;
        
        // Find player entity that matches local NetworkId
        foreach (var (ghostOwner, entity) in 
                 SystemAPI.Query<RefRO<GhostOwner>>()
                 .WithEntityAccess())
        {
            // Any entity whose GhostOwner matches this connection qualifies, and the first one the
            // query yields is returned.
            if (ghostOwner.ValueRO.NetworkId == networkId)
            {
                return entity;
            }
        }
        
        return Entity.Null;
    }
}
