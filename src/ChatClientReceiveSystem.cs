using Unity.Entities;
using Unity.NetCode;
using Unity.Collections;
using UnityEngine;

/// <summary>
/// Client-side system that receives ChatMessageBroadcast RPCs from the server
/// and displays them in the chat UI. This runs on ALL clients (not just server).
/// </summary>
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class ChatClientReceiveSystem : SystemBase
{
    /// <summary>
    /// Found lazily; stays null until a ChatUIManager exists in the scene.
    /// </summary>
    private ChatUIManager _chatUI;
    private EntityCommandBuffer _ecb;

    [UnityEngine.Scripting.PreserveAttribute]
    protected override void OnCreate()
    {
        // ChatUIManager may not exist yet here; OnUpdate looks it up again if needed.
        _chatUI = Object.FindFirstObjectByType<ChatUIManager>();
        // Persistent so the buffer can be kept across frames; OnUpdate replaces it after each
        // playback.
        _ecb = new EntityCommandBuffer(Allocator.Persistent);
    }

    [UnityEngine.Scripting.PreserveAttribute]
    protected override void OnDestroy()
    {
        if (_ecb.IsCreated)
            _ecb.Dispose();
    }

    [UnityEngine.Scripting.PreserveAttribute]
    protected override void OnUpdate()
    {
        // Lazy-find ChatUIManager in case it didn't exist yet in OnCreate
        if (_chatUI == null)
        {
            _chatUI = Object.FindFirstObjectByType<ChatUIManager>();
            // Broadcasts are left in place while the UI is missing, so they show on a later frame.
            if (_chatUI == null) return; // Still not ready, skip this frame
        }

        // Only process if there are incoming broadcasts
        var query = SystemAPI.QueryBuilder()
            .WithAll<ChatMessageBroadcast, ReceiveRpcCommandRequest>()
            .Build();

        if (query.IsEmpty)
            return;

        foreach (var (broadcast, entity) in
            SystemAPI.Query<RefRO<ChatMessageBroadcast>>()
            .WithAll<ReceiveRpcCommandRequest>()
            .WithEntityAccess())
        {
            string senderName = broadcast.ValueRO.SenderName.ToString();
            string message = broadcast.ValueRO.Message.ToString();
            Debug.Log($"[ChatReceive] {senderName}: {message}");
            _chatUI.AddMessage(senderName, message, false);
            // Structural changes aren't allowed while iterating the query, so the RPC entity is
            // destroyed through the buffer.
            _ecb.DestroyEntity(entity);
        }

        if (!_ecb.IsEmpty) _ecb.Playback(EntityManager);
        // A command buffer plays back only once, so each frame gets a fresh one.
        _ecb.Dispose();
        _ecb = new EntityCommandBuffer(Allocator.Persistent);
    }
}
