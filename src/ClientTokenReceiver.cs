/*
 * Runs in the client simulation world and turns each unconsumed AuthTokenRpc from the server into
 * a one-shot event entity: AuthSuccessEvent, or AuthFailureEvent carrying the server's error
 * message. It also sets the ClientAuthState singleton to Authenticated, or back to Unauthenticated
 * with Salt and Nonce cleared. Every change is recorded in a command buffer from the
 * begin-simulation buffer system, so nothing takes effect until that system plays it back. After
 * each handled RPC, every PendingAuthRequest entity and the RPC entity itself are queued for
 * destruction.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;

/// <summary>
/// Client system that processes AuthTokenRpc responses from the server.
/// Writes AuthSuccessEvent / AuthFailureEvent for UI consumption.
/// </summary>
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class ClientTokenReceiver : SystemBase
{
    /// <summary>
    /// Source of command buffers; structural changes such as creating or destroying entities cannot
    /// be made directly while the query below is being iterated.
    /// </summary>
    private EntityCommandBufferSystem _ecbSystem;

    [UnityEngine.Scripting.Preserve]
    protected override void OnCreate()
    {
        _ecbSystem = World.GetOrCreateSystemManaged<BeginSimulationEntityCommandBufferSystem>();
    }

    [UnityEngine.Scripting.Preserve]
    protected override void OnUpdate()
    {
        var ecb = _ecbSystem.CreateCommandBuffer();

        foreach (var (tokenRpc, recRpc, entity) in
            SystemAPI.Query<RefRO<AuthTokenRpc>, RefRO<ReceiveRpcCommandRequest>>()
                .WithEntityAccess())
        {
            // Requests already marked consumed are skipped and left in place, not destroyed here.
            if (recRpc.ValueRO.IsConsumed)
                continue;

            var rpc = tokenRpc.ValueRO;

            // The singleton value from TryGetSingleton is a copy, so it must be written back
            // through the buffer; if no ClientAuthState exists, only the event is emitted.
            if (rpc.Success)
            {
                // Update ClientAuthState to Authenticated
                if (SystemAPI.TryGetSingleton<ClientAuthState>(out var authState))
                {
                    authState.Status = AuthStatus.Authenticated;
                    var authEntity = SystemAPI.GetSingletonEntity<ClientAuthState>();
                    ecb.SetComponent(authEntity, authState);
                }

                // Write success event
                var successEntity = ecb.CreateEntity();
                ecb.AddComponent(successEntity, new AuthSuccessEvent());
            }
            else
            {
                // Write failure event
                var failEntity = ecb.CreateEntity();
                ecb.AddComponent(failEntity, new AuthFailureEvent
                {
                    ErrorMessage = rpc.ErrorMessage,
                });

                // Reset to Unauthenticated
                if (SystemAPI.TryGetSingleton<ClientAuthState>(out var authState))
                {
                    authState.Status = AuthStatus.Unauthenticated;
                    // Empties Salt and Nonce so that no values from the failed exchange remain in
                    // the state.
                    authState.Salt = new FixedString64Bytes("");
                    authState.Nonce = new FixedString64Bytes("");
                    var authEntity = SystemAPI.GetSingletonEntity<ClientAuthState>();
                    ecb.SetComponent(authEntity, authState);
                }
            }

            // Clean up any PendingAuthRequest entities
            using (var pendingQuery = EntityManager.CreateEntityQuery(
                typeof(PendingAuthRequest)))
            {
                // The query is unfiltered, so this counts every PendingAuthRequest in the world;
                // the Temp array is disposed once all destructions are queued.
                if (!pendingQuery.IsEmptyIgnoreFilter)
                {
                    var pendingEntities = pendingQuery.ToEntityArray(Allocator.Temp);
                    foreach (var pendingEntity in pendingEntities)
                    {
                        ecb.DestroyEntity(pendingEntity);
                    }
                    pendingEntities.Dispose();
                }
            }

            // Destroying the RPC entity keeps it from matching the query again on the next update.
            ecb.DestroyEntity(entity);
        }

        // Registers this system's dependency so the buffer system waits for it before playing back
        // the commands.
        _ecbSystem.AddJobHandleForProducer(Dependency);
    }
}
