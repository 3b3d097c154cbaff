/*
 * Keeps the client's CommandTarget pointed at the local player's entity by matching each
 * CharacterSelectionData ghost's GhostOwner.NetworkId to this connection's NetworkId. The frame is
 * skipped until a NetworkId exists and a matching entity is found.
 */
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;

/// <summary>
/// ClientSimulation system that sets CommandTarget to the local player's predicted entity.
/// </summary>
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial struct ClientCommandTargetSystem : ISystem
{
    public void OnUpdate(ref SystemState state)
    {
        if (!SystemAPI.HasSingleton<NetworkId>())
            return;

        var networkId = SystemAPI.GetSingleton<NetworkId>();

        // Find the local player's ghost entity by matching GhostOwner.NetworkId with local NetworkId
        Entity localPlayerEntity = Entity.Null;
        // The first matching entity wins, and the loop stops there.
        foreach (var (ghostOwner, entity) in
            SystemAPI.Query<RefRO<GhostOwner>>()
                .WithAll<CharacterSelectionData>()
                .WithEntityAccess())
        {
            if (ghostOwner.ValueRO.NetworkId == networkId.Value)
            {
                localPlayerEntity = entity;
                break;
            }
        }

        if (localPlayerEntity == Entity.Null)
            return;

        if (SystemAPI.HasSingleton<CommandTarget>())
        {
            var commandTarget = SystemAPI.GetSingleton<CommandTarget>();
            // The singleton is written and logged only when the target changes, not on every
            // frame.
            if (commandTarget.targetEntity != localPlayerEntity)
            {
                SystemAPI.SetSingleton(new CommandTarget
                {
                    targetEntity = localPlayerEntity
                });
                Debug.Log($"CommandTarget set to {localPlayerEntity}");
            }
        }
        else
        {
            // Logs on every frame for as long as the singleton is absent.
            Debug.LogWarning("CommandTarget singleton missing - this should not happen");
        }
    }
}
