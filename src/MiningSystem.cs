/*
 * Handles mining requests that clients send as RPCs, and runs on the server only. Each request is
 * matched to a deposit by ResourceId. It is then checked against the sender's player entity and
 * the deposit's detection radius. A random amount moves from the deposit into the player's
 * PlayerMinerals and is passed to PlayerDatabaseSystem. Every request entity is destroyed in the
 * same update. Only the success path and the empty-deposit path answer the sender with a
 * MiningResultRpc. Entity creation and destruction go through a command buffer played back after
 * the loop, while component values are written straight away.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;

[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
[UpdateInGroup(typeof(SimulationSystemGroup))]
public partial struct MiningSystem : ISystem
{
    public void OnCreate(ref SystemState state)
    {
    }

    public void OnUpdate(ref SystemState state)
    {
        // Creating or destroying entities inside a SystemAPI.Query loop would invalidate the
        // iteration, so those changes are queued here and applied after the loop.
        EntityCommandBuffer ecb =
            new EntityCommandBuffer(Allocator.Temp);

        foreach ((RefRO<MiningRequestRpc> request,
                  RefRO<ReceiveRpcCommandRequest> receive,
                  Entity entity) in
                 SystemAPI.Query<
                     RefRO<MiningRequestRpc>,
                     RefRO<ReceiveRpcCommandRequest>>()
                     .WithEntityAccess())
        {
            int resourceId = request.ValueRO.ResourceId;

            Entity resourceEntity = Entity.Null;

            // Scans every deposit for each request; if two deposits share a ResourceId, the first
            // one the query yields wins.
            foreach ((RefRO<MineralResource> mineral,
                      Entity e) in
                     SystemAPI.Query<RefRO<MineralResource>>()
                     .WithEntityAccess())
            {
                if (mineral.ValueRO.ResourceId == resourceId)
                {
                    resourceEntity = e;
                    break;
                }
            }

            if(resourceEntity == Entity.Null)
            {
                // Requests naming an unknown deposit are dropped without a reply.
                ecb.DestroyEntity(entity);
                continue;
            }

            MineralResource resource =
                state.EntityManager.GetComponentData<MineralResource>(resourceEntity);

            MineralType resourceType =
                (MineralType)resource.MineralTypeByte;

            if(!state.EntityManager.HasComponent<MiningTrigger>(resourceEntity))
            {
                ecb.DestroyEntity(entity);
                continue;
            }

            MiningTrigger trigger =
                state.EntityManager.GetComponentData<MiningTrigger>(resourceEntity);

            // Không còn khoáng sản
            if(resource.AvailableMinerals <= 0)
            {
                Entity result = ecb.CreateEntity();

                ecb.AddComponent(result, new MiningResultRpc
                {
                    MineralsMined = 0,
                    MineralType   = resourceType,
                    Success       = false
                });

                // Pairing SendRpcCommandRequest with the sender's connection makes NetCode send
                // this RPC back to that client only.
                ecb.AddComponent(result, new SendRpcCommandRequest
                {
                    TargetConnection = receive.ValueRO.SourceConnection
                });

                ecb.DestroyEntity(entity);
                continue;
            }

            // The RPC carries the connection entity, not the player, so the player is reached
            // through the connection's CommandTarget.
            Entity playerEntity =
                FindPlayerEntity(
                    receive.ValueRO.SourceConnection,
                    ref state);

            if(playerEntity == Entity.Null)
            {
                ecb.DestroyEntity(entity);
                continue;
            }

            if(!state.EntityManager.HasComponent<PlayerMinerals>(playerEntity))
            {
                ecb.DestroyEntity(entity);
                continue;
            }

            // Only a player within the deposit's detection radius mines it
            float3 playerPosition =
                state.EntityManager.GetComponentData<LocalTransform>(playerEntity).Position;

            MineralPosition depositPosition =
                state.EntityManager.GetComponentData<MineralPosition>(resourceEntity);

            // Distance is measured to MineralPosition, not the deposit's transform; a player
            // exactly on the radius still counts as in range.
            if(math.distance(playerPosition, depositPosition.Value) > trigger.DetectionRadius)
            {
                ecb.DestroyEntity(entity);
                continue;
            }

            // Clamping guarantees at least one mineral per successful request and keeps maximum
            // from falling below minimum. Example: MinMinerals 0 and MaxMinerals 3 give minimum 1
            // and maximum 3.
            int minimum =
                math.max(
                    1,
                    trigger.MinMinerals);

            int maximum =
                math.max(
                    minimum,
                    trigger.MaxMinerals);

            // The integer overload of Random.Range excludes its upper bound, hence the +1; with
            // the example above this yields 1, 2 or 3.
            int mined =
                UnityEngine.Random.Range(
                    minimum,
                    maximum + 1);

            // Never takes more than the deposit holds: rolling 3 against 2 available mines 2 and
            // leaves 0, so the next request gets the failure reply.
            mined = (int)math.min(
                mined,
                resource.AvailableMinerals);

            resource.AvailableMinerals -= mined;

            // Written directly rather than through the buffer, so a later request in this same
            // loop already sees the reduced stock.
            state.EntityManager.SetComponentData(
                resourceEntity,
                resource);

            AddMineralToPlayer(
                playerEntity,
                resourceType,
                mined,
                ref state);

            Entity successResult = ecb.CreateEntity();

            ecb.AddComponent(successResult, new MiningResultRpc
            {
                MineralsMined = mined,
                MineralType   = resourceType,
                Success       = true
            });

            ecb.AddComponent(successResult, new SendRpcCommandRequest
            {
                TargetConnection = receive.ValueRO.SourceConnection
            });

            ecb.DestroyEntity(entity);
        }

        // Playback runs once all requests are processed, so the replies and request deletions take
        // effect together at the end of the update.
        ecb.Playback(state.EntityManager);
        ecb.Dispose();
    }

    private Entity FindPlayerEntity(
        Entity connection,
        ref SystemState state)
    {
        // Returns Entity.Null when the connection entity no longer exists or has no CommandTarget,
        // and the caller then drops the request.
        if (!state.EntityManager.Exists(connection))
            return Entity.Null;
        

        if(!state.EntityManager.HasComponent<CommandTarget>(connection))
            return Entity.Null;

        return state
            .EntityManager
            .GetComponentData<CommandTarget>(connection)
            .targetEntity;
    }

    /// <summary>
    /// Adds the amount to the matching counter. For players with CharacterSelectionData, it then
    /// sends the full new totals, not the delta, together with current credits to the database
    /// system. A type outside the switch adds nothing, but the component is still written back and
    /// saved.
    /// </summary>
    private void AddMineralToPlayer(
        Entity playerEntity,
        MineralType type,
        int amount,
        ref SystemState state)
    {
        if(!state.EntityManager.HasComponent<PlayerMinerals>(playerEntity))
            return;

        PlayerMinerals minerals =
            state.EntityManager.GetComponentData<PlayerMinerals>(
                playerEntity);

        switch(type)
        {
            case MineralType.Iron:
                minerals.Iron += amount;
                break;

            case MineralType.Copper:
                minerals.Copper += amount;
                break;

            case MineralType.Gold:
                minerals.Gold += amount;
                break;

            case MineralType.Crystal:
                minerals.Crystal += amount;
                break;

            case MineralType.Diamond:
                minerals.Diamond += amount;
                break;

            case MineralType.Emerald:
                minerals.Emerald += amount;
                break;

            case MineralType.Uranium:
                minerals.Uranium += amount;
                break;

            case MineralType.Titanium:
                minerals.Titanium += amount;
                break;
        }

        state.EntityManager.SetComponentData(
            playerEntity,
            minerals);

        if(!state.EntityManager.HasComponent<CharacterSelectionData>(playerEntity))
            return;

        CharacterSelectionData selectionData =
            state.EntityManager.GetComponentData<CharacterSelectionData>(
                playerEntity);

        PlayerInventoryData inventoryData =
            state.EntityManager.GetComponentData<PlayerInventoryData>(
                playerEntity);

        // The null-conditional call skips saving when this world has no PlayerDatabaseSystem.
        PlayerDatabaseSystem databaseSystem =
            state.World.GetExistingSystemManaged<PlayerDatabaseSystem>();

        databaseSystem?.UpdatePlayerResources(
            selectionData.AccountId,
            inventoryData.Credits,
            minerals.Iron,
            minerals.Copper,
            minerals.Gold,
            minerals.Crystal,
            minerals.Diamond,
            minerals.Emerald,
            minerals.Uranium,
            minerals.Titanium
        );
    }

    /// <summary>
    /// Reads the counter for one mineral type; any type not listed returns 0.
    /// </summary>
    private int GetMineralAmount(
        PlayerMinerals minerals,
        MineralType type)
    {
        return type switch
        {
            MineralType.Iron    => minerals.Iron,
            MineralType.Copper  => minerals.Copper,
            MineralType.Gold    => minerals.Gold,
            MineralType.Crystal => minerals.Crystal,
            MineralType.Diamond => minerals.Diamond,
            MineralType.Emerald => minerals.Emerald,
            MineralType.Uranium => minerals.Uranium,
            MineralType.Titanium => minerals.Titanium,
            _ => 0
        };
    }
}
