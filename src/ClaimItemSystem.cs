using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;

[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial struct ClaimItemSystem : ISystem
{
    public void OnUpdate(ref SystemState state)
    {
        var ecb = new EntityCommandBuffer(Allocator.Temp);

        foreach (var (rpc, request, entity) in
            SystemAPI.Query<RefRO<ClaimItemRpc>, RefRO<ReceiveRpcCommandRequest>>()
            .WithEntityAccess())
        {
            var senderConnection = request.ValueRO.SourceConnection;

            if (!state.EntityManager.Exists(senderConnection) ||
                !state.EntityManager.HasComponent<CommandTarget>(senderConnection))
            {
                ecb.DestroyEntity(entity);
                continue;
            }

            var playerEntity = state.EntityManager.GetComponentData<CommandTarget>(senderConnection).targetEntity;

            if (playerEntity == Entity.Null || !state.EntityManager.Exists(playerEntity))
            {
                ecb.DestroyEntity(entity);
                continue;
            }

            if (rpc.ValueRO.ItemType == ItemType.Saplings)
            {
                PlayerInventorySystem.AddSaplings(playerEntity, 20, ref state);
                Debug.Log($"[ClaimItem] Player {playerEntity} received " +
                          "20 Saplings");
            }

            ecb.DestroyEntity(entity);
        }

        ecb.Playback(state.EntityManager);
        ecb.Dispose();
    }
}
