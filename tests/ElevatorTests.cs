using System;
using System.Linq;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using Unity.Transforms;
using Xunit;

public class ElevatorTests
{
    static Entity Single<T>(World world) => world.EntityManager.CreateEntityQuery(typeof(T)).ToEntityArray(Allocator.Temp).ToArray().Single();
    static float Y(World world, Entity e) => world.EntityManager.GetComponentData<LocalTransform>(e).Position.y;
    static ElevatorState State(World world) => world.EntityManager.GetComponentData<ElevatorState>(Single<ElevatorState>(world));

    [Fact]
    public void APlayerBesideThePlatformStaysOnTheGroundAndAPlayerOnItRidesToTheNextStop()
    {
        using var game = new Game();
        var server = ClientServerBootstrap.ServerWorld;
        var client = ClientServerBootstrap.ClientWorld;
        game.JoinAs("player_one", "pilot123", "Ava");
        Assert.True(game.Until(() => server.EntityManager.CreateEntityQuery(typeof(PlayerStats)).CalculateEntityCount() == 1));
        var player = Single<PlayerStats>(server);
        var elevator = Single<ElevatorState>(server);
        // The character's origin stands this far above what it stands on (its capsule reaches below it).
        float standing = Y(server, player) - Scene.Ground;
        Func<Entity[]> riders = () => server.EntityManager.GetBuffer<ElevatorPlayer>(elevator).Select(r => r.Player).ToArray();

        // Beside the platform while it comes down to the ground stop: not carried, not a rider.
        game.Do("key d 0.42", "key w 5");
        bool carried = false;
        Assert.True(game.Until(() =>
        {
            carried |= Y(server, player) > Scene.Ground + standing + 0.01f || riders().Length > 0;
            return State(server).CurrentStopIndex == 0 && !State(server).IsMoving;
        }, 30f));
        Assert.False(carried);

        // On it: carried up to the next stop, on the server and on the client.
        game.Do("key w 2");
        Assert.Equal(new[] { player }, riders());
        Assert.True(game.Until(() => State(server).CurrentStopIndex == 1 && !State(server).IsMoving));
        Assert.Equal(Scene.Ground + 5f, Y(server, elevator), 3);
        Assert.Equal(Y(server, elevator) + standing, Y(server, player), 2);
        Assert.True(game.Until(() => Y(client, Single<ElevatorState>(client)) == Y(server, elevator)));
        Assert.Equal(Scene.Ground + 5f + standing, Y(client, Single<PlayerVisualData>(client)), 2);
    }

    [Fact]
    public void TheElevatorWaitsAtEachStopAndTurnsAtTheLastOne()
    {
        using var game = new Game();
        var server = ClientServerBootstrap.ServerWorld;
        var elevator = Single<ElevatorState>(server);

        // The wait: WaitTime (3 s) at the stop's height.
        Assert.True(game.Until(() => State(server).CurrentStopIndex == 1 && !State(server).IsMoving));
        Assert.Equal(Scene.Ground + 5f, Y(server, elevator), 3);
        int frames = 0;
        bool stayed = true;
        Assert.True(game.Until(() =>
        {
            if (State(server).IsMoving) return true;
            frames++;
            stayed &= Y(server, elevator) == Scene.Ground + 5f;
            return false;
        }));
        Assert.True(stayed);
        Assert.InRange(frames * GameHost.FrameTime, 2.9f, 3.1f);

        // The turn: at the last stop Direction becomes -1, and it goes back down to stop 1.
        Assert.Equal(1, State(server).Direction);
        Assert.True(game.Until(() => State(server).CurrentStopIndex == 2 && !State(server).IsMoving));
        Assert.Equal(Scene.Ground + 10f, Y(server, elevator), 3);
        Assert.Equal(-1, State(server).Direction);
        Assert.True(game.Until(() => State(server).IsMoving));
        Assert.Equal(1, State(server).CurrentStopIndex);
        game.Do("wait 0.5");
        Assert.True(Y(server, elevator) < Scene.Ground + 10f);
    }
}
