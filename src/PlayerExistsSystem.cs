/*
 * Answers PlayerExistsRequest RPCs on the server. For each received request it asks
 * PlayerDatabaseSystem whether the account is known. It then sends back a PlayerExistsResponse,
 * which carries the saved character, position, rotation, credits and resource counts when the
 * account is found.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;

[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial class PlayerExistsSystem : SystemBase
{
    private PlayerDatabaseSystem _playerDb;

    protected override void OnCreate()
    {
        _playerDb = World.GetExistingSystemManaged<PlayerDatabaseSystem>();
    }

    protected override void OnUpdate()
    {
        // Until the database system exists, requests are left untouched and handled on a later
        // update.
        if (_playerDb == null)
        {
            _playerDb = World.GetExistingSystemManaged<PlayerDatabaseSystem>();
            if (_playerDb == null)
                return;
        }

        // Entities are created and destroyed through a command buffer because structural changes
        // are not allowed while iterating SystemAPI.Query. Playback runs once after the loop.
        var ecb = new EntityCommandBuffer(Allocator.Temp);

        foreach (var (requestRO, receiveRO, rpcEntity) in
            SystemAPI.Query<RefRO<PlayerExistsRequest>, RefRO<ReceiveRpcCommandRequest>>()
            .WithEntityAccess())
        {
            var request = requestRO.ValueRO;
            var receive = receiveRO.ValueRO;

            Entity clientConnection = receive.SourceConnection;
            FixedString64Bytes accountId = request.AccountId;

            bool exists = _playerDb.HasPlayer(accountId);

            // When the account is unknown, or TryGetPlayer fails, only Exists is set and every
            // other field keeps its default.
            var response = new PlayerExistsResponse
            {
                Exists = exists
            };

            if (exists && _playerDb.TryGetPlayer(accountId, out var playerData))
            {
                response.CharacterName = playerData.CharacterName;
                response.VisualName = playerData.VisualName;
                response.Position = playerData.Position;
                response.Rotation = playerData.Rotation;
                response.Credits = playerData.Credits;
                response.Iron = playerData.Iron;
                response.Copper = playerData.Copper;
                response.Gold = playerData.Gold;
                response.Crystal = playerData.Crystal;
                response.Diamond = playerData.Diamond;
                response.Emerald = playerData.Emerald;
                response.Uranium = playerData.Uranium;
                response.Titanium = playerData.Titanium;
            }

            Entity responseEntity = ecb.CreateEntity();
            // The reply targets the connection the request came from. Destroying the request
            // entity stops it from being answered again next update.
            ecb.AddComponent(responseEntity, new SendRpcCommandRequest { TargetConnection = clientConnection });
            ecb.AddComponent(responseEntity, response);
            ecb.DestroyEntity(rpcEntity);
        }

        ecb.Playback(EntityManager);
        ecb.Dispose();
    }
}
