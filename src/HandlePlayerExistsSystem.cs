/*
 * Runs on the client and, each update, handles three kinds of RPC sent by the server. A
 * PlayerExistsResponse is copied into the static PlayerExistsCache. A NameTakenErrorRpc shows its
 * message on the character selection UI and re-enables joining. A JoinSuccessRpc hides the
 * character selection screen. Every handled RPC entity is queued for destruction in one command
 * buffer, which is played back only after all three loops finish.
 */
using Unity.NetCode;
using Unity.Burst;
using Unity.Entities;
using Unity.Collections;
using UnityEngine;

[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class HandlePlayerExistsSystem : SystemBase
{
    protected override void OnUpdate()
    {
        // The destroys are queued in a temporary buffer instead of being made directly, because
        // structural changes are not allowed while a SystemAPI.Query is iterating.
        var ecb = new EntityCommandBuffer(Allocator.Temp);

        // Handle PlayerExistsResponse
        foreach (var (response, receiveRequest, entity) in 
                 SystemAPI.Query<RefRO<PlayerExistsResponse>, RefRO<ReceiveRpcCommandRequest>>()
                         .WithEntityAccess())
        {
            var responseData = response.ValueRO;
            
            Debug.Log($"[HandlePlayerExistsSystem] Response: Exists={responseData.Exists}, " +
                     $"Name={responseData.CharacterName}, Visual={responseData.VisualName}, AccountId={responseData.AccountId}");
            
// If several responses arrive in one frame, each one overwrites these fields, so the last one
// iterated wins.
PlayerExistsCache.HasResponse = true;
PlayerExistsCache.Exists = responseData.Exists;
// The FixedString values are converted to managed strings so that code outside ECS can read them.
PlayerExistsCache.AccountId = responseData.AccountId.ToString();
PlayerExistsCache.CharacterName = responseData.CharacterName.ToString();
PlayerExistsCache.VisualName = responseData.VisualName.ToString();
PlayerExistsCache.Credits = responseData.Credits;
PlayerExistsCache.Iron = responseData.Iron;
PlayerExistsCache.Copper = responseData.Copper;
PlayerExistsCache.Gold = responseData.Gold;
PlayerExistsCache.Crystal = responseData.Crystal;
PlayerExistsCache.Diamond = responseData.Diamond;
PlayerExistsCache.Emerald = responseData.Emerald;
PlayerExistsCache.Uranium = responseData.Uranium;
PlayerExistsCache.Titanium = responseData.Titanium;

            // Destroying the RPC entity consumes it, so the same response is not handled again on
            // the next update.
            ecb.DestroyEntity(entity);
        }

        // Handle NameTakenErrorRpc
        foreach (var (errorRpc, entity) in 
                 SystemAPI.Query<RefRO<NameTakenErrorRpc>>()
                         .WithAll<ReceiveRpcCommandRequest>()
                         .WithEntityAccess())
        {
            Debug.LogError($"[HandlePlayerExistsSystem] Name taken: {errorRpc.ValueRO.Message}");
            
            // The scene is searched on every error. If no CharSelectionUI exists, the error is
            // only logged, and the RPC is still destroyed.
            var charSelectionUI = Object.FindFirstObjectByType<CharSelectionUI>();
            if (charSelectionUI != null)
            {
                charSelectionUI.errorText.text = errorRpc.ValueRO.Message.ToString();
                // Re-enabling the button and clearing isJoining lets the player try again with
                // another name.
                charSelectionUI.joinButton.interactable = true;
                charSelectionUI.isJoining = false;
            }

            ecb.DestroyEntity(entity);
        }

        // Handle JoinSuccessRpc
        foreach (var (successRpc, entity) in 
                 SystemAPI.Query<RefRO<JoinSuccessRpc>>()
                         .WithAll<ReceiveRpcCommandRequest>()
                         .WithEntityAccess())
        {
            Debug.Log($"[HandlePlayerExistsSystem] Join success - hiding character selection");
            
            var charSelectionUI = Object.FindFirstObjectByType<CharSelectionUI>();
            if (charSelectionUI != null)
            {
                charSelectionUI.HideCharSelection();
            }

            ecb.DestroyEntity(entity);
        }

        // Playback happens once, after all three queries, and the buffer must then be disposed
        // because it owns native memory.
        ecb.Playback(EntityManager);
        ecb.Dispose();
    }
}
