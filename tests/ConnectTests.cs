/*
 * Checks that starting a GameHost connects its client world to its server world and that both
 * sides report the same NetworkId. The constructor points UNITY_PERSISTENT_DATA_PATH at a new
 * temporary folder, so each test starts with empty saved data. The assembly attribute turns off
 * parallel runs for every test class, because tests share process-wide state such as the bootstrap
 * worlds, the console and environment variables.
 */
using System.Linq;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ConnectTests
{
    public ConnectTests()
    {
        var data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
        System.Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", data);
    }

    static int ConnectionId(World world)
    {
        var ids = world.EntityManager.CreateEntityQuery(typeof(NetworkId), typeof(NetworkStreamConnection))
            .ToComponentDataArray<NetworkId>(Allocator.Temp).ToArray();
        // Gives 0 when there is no connection or more than one, so the loop below keeps waiting
        // and the assert fails unless exactly one exists.
        return ids.Length == 1 ? ids[0].Value : 0;
    }

    [Fact]
    public void ClientConnectsAndBothSidesAgreeOnNetworkId()
    {
        var host = new GameHost();
        host.Start("");
        try
        {
            var client = ClientServerBootstrap.ClientWorld;
            var server = ClientServerBootstrap.ServerWorld;
            // Runs at most 600 frames with a 2 ms pause each, stopping as soon as the client has
            // an id.
            for (int i = 0; i < 600 && ConnectionId(client) == 0; i++) { host.RunFrame(); System.Threading.Thread.Sleep(2); }

            Assert.NotEqual(0, ConnectionId(client));
            Assert.Equal(ConnectionId(server), ConnectionId(client));
        }
        finally { host.Stop(); }
    }
}
