/*
 * Each client frame, samples the WASD, Space, R and 5 keys and sends one PlayerInputRpc to the
 * in-game connection entity. Nothing is sent while a ship is being controlled, while chat has
 * focus, or when no in-game connection exists. The run toggle persists across frames in the
 * instance fields.
 */
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Client-side system that reads keyboard input and sends it to the server via RPC.
/// </summary>
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class ClientInputSystem : SystemBase
{
    /// <summary>
    /// Toggled run state, sent as Run on every RPC until R is pressed again.
    /// </summary>
    private bool isRunning = false;
    private bool lastRunPressed = false;

    protected override void OnCreate()
    {
        RequireForUpdate<NetworkId>();
    }

    protected override void OnUpdate()
    {
        if (BoardingSystem.IsControllingShip)
        {
            return;
        }

        // Ignore movement input when chat is focused
        var chatManager = UnityEngine.Object.FindFirstObjectByType<ChatUIManager>();
        if (chatManager != null && chatManager.IsChatFocused())
        {
            return;
        }

        // Find NetworkStreamConnection entity
        Entity connectionEntity = Entity.Null;
        // Uses the first NetworkStreamInGame entity that also has NetworkStreamConnection as the
        // RPC target.
        foreach (var (request, entity) in SystemAPI.Query<RefRO<NetworkStreamInGame>>().WithEntityAccess())
        {
            if (EntityManager.HasComponent<NetworkStreamConnection>(entity))
            {
                connectionEntity = entity;
                break;
            }
        }

        if (connectionEntity == Entity.Null)
            return;

        var keyboard = Keyboard.current;

        // Calculate input values
        float horizontal = 0f;
        float vertical = 0f;
        bool jump = false;
        bool runPressed = false;
        bool emote1 = false;

        if (keyboard != null)
        {
            // Each axis is in the range -1 to 1. For example, D alone gives 1, and D with A gives
            // 0. Diagonals are not normalized, so W with D gives (1, 1).
            horizontal = (keyboard.dKey.isPressed ? 1f : 0f) - (keyboard.aKey.isPressed ? 1f : 0f);
            vertical = (keyboard.wKey.isPressed ? 1f : 0f) - (keyboard.sKey.isPressed ? 1f : 0f);
            // These flags are true only on the frame the key goes down, so holding a key does not
            // repeat the jump or emote.
            jump = keyboard.spaceKey.wasPressedThisFrame;
            runPressed = keyboard.rKey.wasPressedThisFrame;
            emote1 = keyboard.digit5Key.wasPressedThisFrame;
        }

        // Toggle run on R press
        if (runPressed && !lastRunPressed)
        {
            isRunning = !isRunning;
        }
        lastRunPressed = runPressed;

        // Create RPC entity
        var ecb = new EntityCommandBuffer(Unity.Collections.Allocator.Temp);

        var rpc = new PlayerInputRpc
        {
            Horizontal = horizontal,
            Vertical = vertical,
            MouseX = 0f, // No mouse look for now, camera rotation is separate
            MouseY = 0f,
            Jump = jump,
            Run = isRunning,
            Emote1 = emote1
        };

        // An RPC is queued every frame, even when all inputs are zero.
        var rpcEntity = ecb.CreateEntity();
        ecb.AddComponent(rpcEntity, rpc);
        ecb.AddComponent(rpcEntity, new SendRpcCommandRequest
        {
            TargetConnection = connectionEntity
        });

        // Playback runs right away so the request entity exists for the netcode send step. The
        // Temp buffer is then disposed within the same frame.
        ecb.Playback(EntityManager);
        ecb.Dispose();
    }
}
