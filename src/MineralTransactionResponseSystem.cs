/*
 * Handles server transaction replies on the client: each unconsumed reply raises
 * OnTransactionComplete with success, message and new credits, and is shown as a prompt. Handled
 * entities are destroyed through BeginSimulationEntityCommandBufferSystem's buffer, so they are
 * removed at its next playback rather than during the query.
 */
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;
using System;

[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
[UpdateInGroup(typeof(SimulationSystemGroup))]
public partial class MineralTransactionResponseSystem : SystemBase
{
    private EntityCommandBufferSystem _ecbSystem;

    /// <summary>
    /// Static, so subscribers need no system reference but must unsubscribe themselves.
    /// </summary>
    public static event Action<bool, string, int> OnTransactionComplete;

    [UnityEngine.Scripting.Preserve]
    protected override void OnCreate()
    {
        _ecbSystem = World.GetOrCreateSystemManaged<BeginSimulationEntityCommandBufferSystem>();
    }

    [UnityEngine.Scripting.Preserve]
    protected override void OnUpdate()
    {
        var ecb = _ecbSystem.CreateCommandBuffer();

        foreach (var (response, rpc, entity) in
            SystemAPI.Query<RefRO<MineralTransactionResponse>, RefRO<ReceiveRpcCommandRequest>>()
            .WithEntityAccess())
        {
            // Consumed replies are skipped and not destroyed by this system.
            if (!rpc.ValueRO.IsConsumed)
            {
                var resp = response.ValueRO;
                // Only exactly 1 counts as success; any other value is failure.
                bool success = resp.Success == 1;
                string message = resp.Message.ToString();
                int newCredits = resp.NewCredits;

                OnTransactionComplete?.Invoke(success, message, newCredits);
                ShowPrompt(success ? "✅ " + message : "❌ " + message);

                if (success)
                    Debug.Log($"[TradingUI] ✅ Transaction successful: {message} - New Credits: {newCredits}");
                else
                    Debug.LogWarning($"[TradingUI] ❌ Transaction failed: {message}");

                ecb.DestroyEntity(entity);
            }
        }
    }

    /// <summary>
    /// Without an InteractionPrompt instance the message is logged instead.
    /// </summary>
    private void ShowPrompt(string message)
    {
        if (InteractionPrompt.Instance != null)
            InteractionPrompt.Instance.ShowPrompt(message);
        else
            Debug.LogWarning($"[TradingUI] InteractionPrompt not found. Message: {message}");
    }
}
