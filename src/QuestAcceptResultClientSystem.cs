/*
 * On the client, reads each incoming quest-accept result RPC, logs it, passes its success flag to
 * the first quest window found in the scene, then destroys the RPC entity.
 */
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;

/// <summary>
/// Client-side system to receive quest accept result from server.
/// </summary>
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class QuestAcceptResultClientSystem : SystemBase
{
    protected override void OnCreate()
    {
        // The system runs only once a network connection identity exists.
        RequireForUpdate<NetworkId>();
    }

    protected override void OnUpdate()
    {
        var commandBuffer = new EntityCommandBuffer(Unity.Collections.Allocator.Temp);

        foreach (var (rpcData, entity) in SystemAPI.Query<RefRO<QuestAcceptResultRpc>>()
            .WithAll<ReceiveRpcCommandRequest>()
            .WithEntityAccess())
        {
            bool success = rpcData.ValueRO.Success;
            Debug.Log($"[QuestAcceptResult] Success={success}");

            var qw = Object.FindFirstObjectByType<QuestWindowController>();
            if (qw != null)
            {
                qw.OnQuestAcceptResult(success);
            }

            // The destroy is queued because entities cannot be removed mid-iteration; a surviving
            // RPC entity would be handled again next update.
            commandBuffer.DestroyEntity(entity);
        }

        commandBuffer.Playback(EntityManager);
        commandBuffer.Dispose();
    }
}
