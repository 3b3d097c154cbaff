using Unity.Entities;
using Unity.NetCode;
using UnityEngine;

/// <summary>
/// Client-side system that receives the ServerTimeSync RPC and hands the time to
/// RealTimeDayNightCycle.
/// </summary>
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class ServerTimeSyncClientSystem : SystemBase
{
    protected override void OnUpdate()
    {
        // The RPC is left in place while the cycle is missing, so it is applied on a later frame.
        var cycle = RealTimeDayNightCycle.Instance;
        if (cycle == null)
            return;

        var commandBuffer = new EntityCommandBuffer(Unity.Collections.Allocator.Temp);

        foreach (var (rpcData, entity) in SystemAPI.Query<RefRO<ServerTimeSync>>()
            .WithAll<ReceiveRpcCommandRequest>()
            .WithEntityAccess())
        {
            cycle.SetServerTime(rpcData.ValueRO.ServerTimeTicks);
            commandBuffer.DestroyEntity(entity);
        }

        commandBuffer.Playback(EntityManager);
        commandBuffer.Dispose();
    }
}
