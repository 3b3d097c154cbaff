/*
 * Collects chat text from any caller into a static thread-safe queue and, on each client
 * simulation update, turns it into RPC request entities aimed at the single server connection.
 * SendMessage only enqueues, and OnUpdate does all the entity work, playing the commands back at
 * once through the system's own buffer. If messages are waiting but no connection exists, they are
 * discarded rather than kept.
 */
using System.Collections.Concurrent;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;

// Client-side system: sends queued chat messages
// to the server over the ChatMessageRequest RPC.
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class ChatClientSendSystem : SystemBase
{
    /// <summary>
    /// Static so SendMessage works without a system instance; the concurrent queue lets other
    /// threads enqueue while OnUpdate drains.
    /// </summary>
    static readonly ConcurrentQueue<string> _pendingMessages = new ConcurrentQueue<string>();
    EntityCommandBuffer _ecb;

    /// <summary>Queues a message for the server.</summary>
    public static void SendMessage(string msg)
    {
        _pendingMessages.Enqueue(msg);
    }

    [UnityEngine.Scripting.Preserve]
    protected override void OnCreate()
    {
        _ecb = new EntityCommandBuffer(Allocator.Persistent);
    }

    [UnityEngine.Scripting.Preserve]
    protected override void OnDestroy()
    {
        if (_ecb.IsCreated) _ecb.Dispose();
    }

    [UnityEngine.Scripting.Preserve]
    protected override void OnUpdate()
    {
        if (_pendingMessages.IsEmpty) return;

        var hasConnection = SystemAPI.QueryBuilder()
            .WithAll<NetworkStreamConnection>()
            .WithOptions(EntityQueryOptions.IncludeSystems)
            .Build()
            .HasSingleton<NetworkStreamConnection>();

        // HasSingleton is true only for exactly one connection entity, so with none or several,
        // every pending message is dropped.
        if (!hasConnection)
        {
            while (_pendingMessages.TryDequeue(out _)) { }
            return;
        }

        var connectionEntity = SystemAPI.QueryBuilder()
            .WithAll<NetworkStreamConnection>()
            .WithOptions(EntityQueryOptions.IncludeSystems)
            .Build()
            .GetSingletonEntity();

        while (_pendingMessages.TryDequeue(out string msg))
        {
            // A message holds 61 UTF-8 bytes; longer text is cut there, at a whole character.
            var message = new FixedString64Bytes();
            message.CopyFromTruncated(msg);
            // Each message gets its own entity, which carries the payload and the send request for
            // NetCode to transmit.
            var entity = _ecb.CreateEntity();
            _ecb.AddComponent(entity, new ChatMessageRequest
            {
                Message = message
            });
            _ecb.AddComponent(entity, new SendRpcCommandRequest
            {
                TargetConnection = connectionEntity
            });
            Debug.Log($"[Chat] Sent: {message}");
        }

        if (!_ecb.IsEmpty)
            _ecb.Playback(EntityManager);

        // A buffer is played back only once, so a fresh persistent one is made for the next
        // update; OnDestroy disposes whichever is current.
        _ecb.Dispose();
        _ecb = new EntityCommandBuffer(Allocator.Persistent);
    }
}
