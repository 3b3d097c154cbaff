using Unity.Entities;
using UnityEngine;

/// <summary>
/// Manages UI messages: receives message entities from other systems and displays them.
/// At Simulation stage, consumes UIMessageEvent entities and routes to InteractionPrompt.
/// </summary>
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.Default)]
[UpdateInGroup(typeof(SimulationSystemGroup))]
public partial class UIMessageSystem : SystemBase
{
    private EntityCommandBufferSystem _ecbSystem;

    protected override void OnCreate()
    {
        _ecbSystem = World.GetOrCreateSystemManaged<BeginSimulationEntityCommandBufferSystem>();
    }

    protected override void OnUpdate()
    {
        var ecb = _ecbSystem.CreateCommandBuffer();
        float now = (float)SystemAPI.Time.ElapsedTime;

        // Every message is destroyed in this pass, so each is shown at most once. Destruction goes
        // through the command buffer because the query is still being iterated.
        foreach (var (msg, entity) in SystemAPI.Query<RefRO<UIMessageEvent>>().WithEntityAccess())
        {
            // Auto-destroy messages older than 5 seconds
            if (now - msg.ValueRO.Timestamp >= 5f)
            {
                // A message 5 seconds old or more is dropped without being shown. For example, one
                // stamped at 12.0 and read at 17.0 is dropped.
                ecb.DestroyEntity(entity);
                continue;
            }

            // Display message via InteractionPrompt (reused for toast messages)
            if (InteractionPrompt.Instance != null)
            {
                InteractionPrompt.Instance.ShowPrompt(msg.ValueRO.Message.ToString());
            }
            else
            {
                Debug.Log($"[UIMessage] {msg.ValueRO.Message}");
            }

            ecb.DestroyEntity(entity);
        }
    }
}
