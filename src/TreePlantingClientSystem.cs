/*
 * Sends a plant-tree request to the server when P is pressed and chat is not focused, and turns
 * each numeric reply into an on-screen prompt. Request sending and reply handling are independent,
 * so replies are still shown while chat has focus.
 */
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;
using UnityEngine.InputSystem;

[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation, WorldSystemFilterFlags.LocalSimulation)]
public partial struct TreePlantingClientSystem : ISystem
{
    public void OnUpdate(ref SystemState state)
    {
        // A missing chat manager counts as unfocused, so the key still works in scenes without
        // chat UI.
        if (ChatUIManager.Instance == null || !ChatUIManager.Instance.IsChatFocused())
        {
            if (Keyboard.current != null && Keyboard.current.pKey.wasPressedThisFrame)
            {
                // The request entity gets the payload and a send request with no TargetConnection
                // set.
                var entity = state.EntityManager.CreateEntity();
                state.EntityManager.AddComponentData(entity, new PlantTreeRequestRpc());
                state.EntityManager.AddComponent<SendRpcCommandRequest>(entity);
                Debug.Log("[TREE PLANT CLIENT] Plant request sent.");
            }
        }
        // Reply entities are destroyed through a command buffer because structural changes are not
        // allowed while the query is being iterated.
        var ecb = new EntityCommandBuffer(Unity.Collections.Allocator.Temp);

        foreach (var (result, entity) in
            SystemAPI.Query<RefRO<PlantTreeResultRpc>>()
                .WithAll<ReceiveRpcCommandRequest>()
                .WithEntityAccess())
        {
            // Any code other than 0, 1 or 2 shows nothing, but the reply is still destroyed.
            switch (result.ValueRO.Result)
            {
                case 0:
                    InteractionPrompt.Instance?.ShowPrompt("Sapling planted.");
                    break;
                case 1:
                    InteractionPrompt.Instance?.ShowPrompt("You can't plant here.");
                    break;
                case 2:
                    InteractionPrompt.Instance?.ShowPrompt("You don't have any saplings.");
                    break;
            }
            // Destroying the received entity consumes the reply so its prompt is shown only once.
            ecb.DestroyEntity(entity);
        }
        ecb.Playback(state.EntityManager);
        ecb.Dispose();
    }
}
