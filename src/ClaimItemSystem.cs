/*
 * Runs on the server and handles ClaimItemRpc requests. Each request is traced from its sending
 * connection to the player entity through CommandTarget. The player's position is then checked
 * against every NPC with NPCQuestData, and a sapling claim can grant 20 saplings through
 * PlayerInventorySystem. Request entities are removed through a command buffer that is played back
 * after the loop.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;

[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial struct ClaimItemSystem : ISystem
{
    private const float MaxClaimDistance = 5f;

    public void OnUpdate(ref SystemState state)
    {
        // Destruction is recorded here and applied after the loop, so the query is not changed
        // while it is being iterated.
        var ecb = new EntityCommandBuffer(Allocator.Temp);

        foreach (var (rpc, request, entity) in
            SystemAPI.Query<RefRO<ClaimItemRpc>, RefRO<ReceiveRpcCommandRequest>>()
            .WithEntityAccess())
        {
            var senderConnection = request.ValueRO.SourceConnection;

            // A request whose connection is gone or has no CommandTarget has no player to credit,
            // so it is dropped.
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

            // Saplings are given within reach of a Profession NPC, and only to a player who has
            // none left.
            float3 playerPosition = state.EntityManager.GetComponentData<LocalTransform>(playerEntity).Position;
            bool atProfessionNpc = false;
            // The loop does not stop at the first match: any Profession NPC in range sets the
            // flag.
            foreach (var (npcData, transform) in SystemAPI.Query<RefRO<NPCQuestData>, RefRO<LocalTransform>>())
            {
                // Squared distances are compared, so no square root is needed: a player 4 units
                // away gives 16, which is within 25.
                if (npcData.ValueRO.NPCType == (byte)NPCInteract.NPCType.Profession &&
                    math.distancesq(playerPosition, transform.ValueRO.Position) <= MaxClaimDistance * MaxClaimDistance)
                    atProfessionNpc = true;
            }

            if (rpc.ValueRO.ItemType == ItemType.Saplings && atProfessionNpc &&
                PlayerInventorySystem.GetSaplings(playerEntity, ref state) == 0)
            {
                PlayerInventorySystem.AddSaplings(playerEntity, 20, ref state);
                Debug.Log($"[ClaimItem] Player {playerEntity} received " +
                          "20 Saplings");
            }

            // Each request is destroyed whether or not it was granted, so it is handled only once.
            ecb.DestroyEntity(entity);
        }

        ecb.Playback(state.EntityManager);
        ecb.Dispose();
    }
}
