/*
 * Server-side handler for admin access check requests. For each received request not yet consumed,
 * it treats the sending connection as an admin only if that connection entity still exists and
 * carries both an AuthenticatedAccount and an AdminAuthorization component. It logs the result
 * and, if the connection still exists, queues a reply RPC with the result addressed to it. All
 * entity creation and destruction goes through one temporary command buffer that is played back
 * after the loop.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;

[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
[UpdateInGroup(typeof(SimulationSystemGroup))]
public partial class AdminAccessCheckSystem : SystemBase
{
    [UnityEngine.Scripting.Preserve]
    protected override void OnUpdate()
    {
        // Structural changes are deferred because the queried entities cannot be created or
        // destroyed while the query is being iterated; Allocator.Temp fits because the buffer
        // lives only within this update.
        EntityCommandBuffer ecb =
            new EntityCommandBuffer(Allocator.Temp);

        foreach ((
            RefRO<AdminAccessCheckRpc> _,
            RefRO<ReceiveRpcCommandRequest> req,
            Entity rpcEntity)
            in SystemAPI.Query<
                RefRO<AdminAccessCheckRpc>,
                RefRO<ReceiveRpcCommandRequest>>()
            .WithEntityAccess())
        {
            // Requests already marked consumed are skipped and are not destroyed here.
            if (req.ValueRO.IsConsumed)
                continue;

            Entity connection =
                req.ValueRO.SourceConnection;

            // Short-circuit order means the component lookups only run on an existing connection;
            // a missing connection or either missing component gives false.
            bool isAdmin =
                EntityManager.Exists(connection) &&
                EntityManager.HasComponent<AuthenticatedAccount>(connection) &&
                EntityManager.HasComponent<AdminAuthorization>(connection);

            UnityEngine.Debug.Log(
                "[ADMIN AUTH] Access check: " +
                (isAdmin ? "ADMIN APPROVED" : "DENIED"));

            // =====================================
            // SEND RESPONSE TO CLIENT
            // =====================================
            if (EntityManager.Exists(connection))
            {
                // No reply is sent to a connection that is gone; pairing the result component with
                // SendRpcCommandRequest is what has NetCode send it to that one connection.
                Entity responseEntity =
                    ecb.CreateEntity();

                ecb.AddComponent(
                    responseEntity,
                    new AdminAccessResultRpc
                    {
                        IsAdmin = isAdmin
                    });

                ecb.AddComponent(
                    responseEntity,
                    new SendRpcCommandRequest
                    {
                        TargetConnection = connection
                    });
            }

            // The request is destroyed whether or not a reply was queued, so each request is
            // answered at most once.
            ecb.DestroyEntity(rpcEntity);
        }

        // Creations and destroys take effect only here, after the loop; Dispose then frees the
        // buffer.
        ecb.Playback(EntityManager);
        ecb.Dispose();
    }
}
