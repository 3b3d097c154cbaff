using Unity.Entities;
using Unity.NetCode;
using Unity.Transforms;
using Unity.Collections;
using UnityEngine;

[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
[UpdateInGroup(typeof(SimulationSystemGroup))]
public partial class ShipExitConfirmationSystem : SystemBase
{
    protected override void OnUpdate()
    {
        var em = EntityManager;
        var query = em.CreateEntityQuery(
            ComponentType.ReadOnly<ExitShipConfirmationRpc>(),
            ComponentType.ReadOnly<ReceiveRpcCommandRequest>());
        if (query.IsEmptyIgnoreFilter)
            return;

        using var rpcs = query.ToEntityArray(Allocator.Temp);
        using var rpcComponents = query.ToComponentDataArray<ExitShipConfirmationRpc>(Allocator.Temp);

        for (int i = 0; i < rpcs.Length; i++)
        {
            var rpc = rpcComponents[i];
            var localPlayerEntity = GetLocalPlayerEntity();

            // Only the confirmation for this client's own player switches the local controls back.
            if (localPlayerEntity != Entity.Null && rpc.PlayerEntity == localPlayerEntity)
            {
                Vector3 exitPosition = rpc.Position;

                var controller = Object.FindFirstObjectByType<ShipController>();
                if (controller != null)
                    controller.OnExitConfirmed(exitPosition);

                var playerTransform = em.GetComponentData<LocalTransform>(localPlayerEntity);
                playerTransform.Position = rpc.Position;
                playerTransform.Rotation = Unity.Mathematics.quaternion.identity;
                em.SetComponentData(localPlayerEntity, playerTransform);

                if (BoardingSystem.LocalInstance != null)
                {
                    BoardingSystem.LocalInstance.isOnShip = false;
                    BoardingSystem.LocalInstance.ShowShipControls(false);
                }

                if (em.HasComponent<BoardingState>(localPlayerEntity))
                    em.RemoveComponent<BoardingState>(localPlayerEntity);

                Debug.Log($"[ShipExitConfirmationSystem] ✅ Player exited to position: {exitPosition}");
            }

            em.DestroyEntity(rpcs[i]);
        }
    }

    /// <summary>
    /// Finds the first ghost with a LocalTransform owned by this client's connection; Entity.Null
    /// if unconnected or unmatched.
    /// </summary>
    private Entity GetLocalPlayerEntity()
    {
        var em = EntityManager;
        var qLocal = em.CreateEntityQuery(new ComponentType[] { typeof(NetworkId) });
        if (qLocal.IsEmptyIgnoreFilter)
            return Entity.Null;

        // Throws unless exactly one NetworkId entity exists.
        int localNetId = qLocal.GetSingleton<NetworkId>().Value;
        qLocal.Dispose();

        var qAll = em.CreateEntityQuery(new ComponentType[] { typeof(GhostOwner), typeof(LocalTransform) });
        var ents = qAll.ToEntityArray(Allocator.Temp);
        var owners = qAll.ToComponentDataArray<GhostOwner>(Allocator.Temp);

        Entity e = Entity.Null;
        for (int i = 0; i < ents.Length; i++)
        {
            // Both arrays come from one query, so index i pairs each entity with its owner.
            if (owners[i].NetworkId == localNetId)
            {
                e = ents[i];
                break;
            }
        }

        ents.Dispose();
        owners.Dispose();
        qAll.Dispose();

        return e;
    }
}
