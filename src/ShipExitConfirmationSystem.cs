/*
 * Client-only system with an empty update and a helper that finds this client's own player entity.
 * The helper reads the connection's NetworkId, then returns the first entity with GhostOwner and
 * LocalTransform whose owner id matches, or Entity.Null.
 */
using Unity.Entities;
using Unity.NetCode;
using Unity.Transforms;
using Unity.Collections;
using UnityEngine;

[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
[UpdateInGroup(typeof(SimulationSystemGroup))]
public partial class ShipExitConfirmationSystem : SystemBase
{
    // Nothing sends ExitShipConfirmationRpc: the server confirms an exit with ConfirmEnterShipRpc
    // (Entered false) and ShipExitPositionRpc, which ShipEnterConfirmationSystem handles.
    protected override void OnUpdate()
    {
    }

    private Entity GetLocalPlayerEntity()
    {
        var em = EntityManager;
        var qLocal = em.CreateEntityQuery(new ComponentType[] { typeof(NetworkId) });
        // Returning early here keeps GetSingleton from throwing before any connection exists.
        if (qLocal.IsEmptyIgnoreFilter)
        {
            qLocal.Dispose();
            return Entity.Null;
        }

        int localNetId = qLocal.GetSingleton<NetworkId>().Value;
        qLocal.Dispose();

        var qAll = em.CreateEntityQuery(new ComponentType[] { typeof(GhostOwner), typeof(LocalTransform) });
        var ents = qAll.ToEntityArray(Allocator.Temp);
        var owners = qAll.ToComponentDataArray<GhostOwner>(Allocator.Temp);

        Entity e = Entity.Null;
        for (int i = 0; i < ents.Length; i++)
        {
            // Both arrays come from the same query, so index i pairs each entity with its owner,
            // and the first match wins.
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
