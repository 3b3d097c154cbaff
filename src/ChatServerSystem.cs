/*
 * Relays chat on the server only. Each received ChatMessageRequest RPC is traced from its source
 * connection to a NetworkId and then to a sender name, which RegisterPlayer and UnregisterPlayer
 * maintain. One ChatMessageBroadcast RPC is then queued for every NetworkStreamConnection,
 * including the sender's. All entity changes are recorded into a persistent command buffer, played
 * back at the end of OnUpdate, and replaced with a new buffer.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;

/// <summary>
/// サーバー側でチャットメッセージを中継するシステム。
/// 送信者を含む全プレイヤーにメッセージを転送する。
/// </summary>
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial class ChatServerSystem : SystemBase
{
    // NetworkId → プレイヤー名のマッピング
    private NativeParallelHashMap<int, FixedString64Bytes> _playerNameMap;
    /// <summary>
    /// Holds commands for one update only; OnUpdate swaps in a new buffer after playback, and
    /// OnDestroy disposes whichever buffer is current.
    /// </summary>
    private EntityCommandBuffer _ecb;
    private bool _isInitialized;

    protected override void OnCreate()
    {
        _playerNameMap = new NativeParallelHashMap<int, FixedString64Bytes>(1024, Allocator.Persistent);
        _ecb = new EntityCommandBuffer(Allocator.Persistent);
        _isInitialized = true;
        // The system does not update until at least one entity carries NetworkId.
        RequireForUpdate<NetworkId>();
    }

    protected override void OnDestroy()
    {
        if (_playerNameMap.IsCreated)
            _playerNameMap.Dispose();
        if (_ecb.IsCreated)
            _ecb.Dispose();
    }

    /// <summary>プレイヤー名を登録する</summary>
    public void RegisterPlayer(int networkId, string playerName)
    {
        // Calls made before OnCreate, or after the map is disposed, are ignored.
        if (!_isInitialized || !_playerNameMap.IsCreated) return;
        // The indexer overwrites any existing name for the same id.
        _playerNameMap[networkId] = playerName;
        Debug.Log($"[ChatServer] Registered player {networkId}: {playerName}");
    }

    /// <summary>プレイヤー名を解除する</summary>
    public void UnregisterPlayer(int networkId)
    {
        if (!_isInitialized || !_playerNameMap.IsCreated) return;
        _playerNameMap.Remove(networkId);
        Debug.Log($"[ChatServer] Unregistered player {networkId}");
    }

    protected override void OnUpdate()
    {
        // 不要なGetComponentLookupインスタンス化を避けるため、クエリにエンティティがなければ即終了
        if (SystemAPI.QueryBuilder().WithAll<ChatMessageRequest, ReceiveRpcCommandRequest>().Build().IsEmpty)
            return;

        // The lookup is fetched every update rather than cached in a field.
        var connToNetworkId = GetComponentLookup<NetworkId>(isReadOnly: true);

        // 受信した ChatMessageRequest を処理（非 Burst：Debug.Log を使用するため）
        foreach (var (request, reqSrc, reqEntity)
            in SystemAPI.Query<RefRO<ChatMessageRequest>, RefRO<ReceiveRpcCommandRequest>>().WithEntityAccess())
        {
            var sourceConnection = reqSrc.ValueRO.SourceConnection;

            // 送信元の Connection Entity が無効化されている場合は安全スキップ
            if (!connToNetworkId.HasComponent(sourceConnection))
            {
                // The request is destroyed even when skipped, so it is not seen again next update.
                _ecb.DestroyEntity(reqEntity);
                continue;
            }

            int senderNetId = connToNetworkId[sourceConnection].Value;

            // Senders never registered, or already unregistered, appear as "Unknown".
            string senderName = "Unknown";
            if (_playerNameMap.TryGetValue(senderNetId, out var nameFixed))
                senderName = nameFixed.ToString();

            Debug.Log($"[ChatServer] Received from {senderName} ({senderNetId}): {request.ValueRO.Message}");

            // 送信者を含む全クライアントにブロードキャスト
            // 暗黙変換で FixedString64Bytes に代入
            foreach (var (_, connEntity) in
                SystemAPI.Query<RefRO<NetworkStreamConnection>>().WithEntityAccess())
            {
                // With 2 requests and 3 connections, this loop queues 6 broadcast entities.
                var broadcast = _ecb.CreateEntity();
                _ecb.AddComponent(broadcast, new ChatMessageBroadcast
                {
                    SenderName = senderName,
                    Message    = request.ValueRO.Message,
                });
                _ecb.AddComponent(broadcast, new SendRpcCommandRequest
                {
                    TargetConnection = connEntity,
                });
            }

            _ecb.DestroyEntity(reqEntity);
        }

        // 空の場合は Playback しない
        if (!_ecb.IsEmpty)
            _ecb.Playback(EntityManager);

        // The buffer is replaced after playback so the next update starts with an empty one.
        _ecb.Dispose();
        _ecb = new EntityCommandBuffer(Allocator.Persistent);
    }
}
