using System;
using System.Linq;
using System.Threading;
using UnityEngine;

/// <summary>Drives GameHost as its Main does, on a fresh persistent data path: typed lines, frames in between.</summary>
public sealed class Game : IDisposable
{
    public readonly GameHost Host = new GameHost();
    public readonly string DataPath;

    public Game(string mode = "", string dataPath = null)
    {
        DataPath = dataPath ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
        Host.Start(mode);
    }

    /// <summary>Runs each typed line, and frames until it is done.</summary>
    public void Do(params string[] lines)
    {
        foreach (var line in lines)
        {
            Host.Execute(line);
            do Frame(); while (Host.Busy);
        }
    }

    /// <summary>Runs frames until the condition holds (and one more, as a user sees it a frame later), for at most that many seconds of game time.</summary>
    public bool Until(Func<bool> condition, float seconds = 10f)
    {
        for (float t = 0; t < seconds; t += GameHost.FrameTime)
        {
            if (condition()) { Frame(); return true; }
            Frame();
        }
        return condition();
    }

    void Frame()
    {
        Host.RunFrame();
        Thread.Sleep(1);
    }

    public void Login(string user, string password) =>
        Do($"type Login/User {user}", $"type Login/Password {password}", "click Login/LoginButton");

    public void Join(string name) => Do($"type Character/PlayerName {name}", "click Character/JoinButton");

    /// <summary>The client's ghost of the local player, or Entity.Null.</summary>
    public Unity.Entities.Entity LocalPlayer()
    {
        var em = Unity.NetCode.ClientServerBootstrap.ClientWorld.EntityManager;
        var ids = em.CreateEntityQuery(typeof(Unity.NetCode.NetworkId)).ToComponentDataArray<Unity.NetCode.NetworkId>(Unity.Collections.Allocator.Temp);
        if (ids.Length != 1) return Unity.Entities.Entity.Null;
        foreach (var e in em.CreateEntityQuery(typeof(Unity.NetCode.GhostOwner), typeof(CharacterSelectionData)).ToEntityArray(Unity.Collections.Allocator.Temp))
            if (em.GetComponentData<Unity.NetCode.GhostOwner>(e).NetworkId == ids[0].Value) return e;
        return Unity.Entities.Entity.Null;
    }

    public T Client<T>(Unity.Entities.Entity e) where T : unmanaged, Unity.Entities.IComponentData =>
        Unity.NetCode.ClientServerBootstrap.ClientWorld.EntityManager.GetComponentData<T>(e);

    /// <summary>The local player's visual, once it is spawned.</summary>
    public EntityPositionFollower Visual()
    {
        EntityPositionFollower visual = null;
        Until(() => (visual = UnityEngine.Object.FindObjectsByType<EntityPositionFollower>(UnityEngine.FindObjectsSortMode.None)
            .FirstOrDefault(f => f.Entity == LocalPlayer() && f.Entity != Unity.Entities.Entity.Null)) != null);
        return visual;
    }

    public static string TextAt(string path) => Scene.Find(path).GetComponent<TMPro.TMP_Text>().text;

    /// <summary>The text at path while it is on screen, else null.</summary>
    public static string Shown(string path)
    {
        var go = Scene.Find(path);
        return go != null && go.activeInHierarchy ? go.GetComponent<TMPro.TMP_Text>().text : null;
    }

    /// <summary>Sends an RPC from a client world to the server, as the game's client code does.</summary>
    public static void Send<T>(Unity.Entities.World world, T rpc) where T : unmanaged, Unity.NetCode.IRpcCommand
    {
        var em = world.EntityManager;
        var e = em.CreateEntity();
        em.AddComponentData(e, rpc);
        em.AddComponent<Unity.NetCode.SendRpcCommandRequest>(e);
    }

    /// <summary>
    /// Another player in this process: a second client world (as another client process would have,
    /// without its UI), logged in and joined through the game's own auth and join requests.
    /// </summary>
    public Unity.Entities.World OtherPlayer(string user, string password, string name, string visual = "Knight")
    {
        var world = Unity.NetCode.ClientServerBootstrap.CreateClientWorld("ClientWorld" + Unity.NetCode.ClientServerBootstrap.ClientWorlds.Count);
        Scene.LoadSubscene(world);
        // The keyboard, mouse and UI on this machine belong to the first client.
        foreach (var system in new[] { typeof(ClientInputSystem), typeof(TargetingSystem), typeof(PlayerUISystem) })
            world.GetExistingSystemManaged(system).Enabled = false;
        var em = world.EntityManager;
        em.AddComponentData(em.CreateEntity(), new AuthCredentials { Username = user, Password = password });
        Assert(Until(() => em.CreateEntityQuery(typeof(ClientAuthState)).ToComponentDataArray<ClientAuthState>(Unity.Collections.Allocator.Temp)
            .ToArray().Any(s => s.Status == AuthStatus.Authenticated)), "other player logged in");
        em.AddComponent<Unity.NetCode.NetworkStreamInGame>(em.CreateEntityQuery(typeof(Unity.NetCode.NetworkId)).GetSingletonEntity());
        Send(world, new GoInGameRequest { PlayerName = name, AccountId = user, VisualName = visual });
        Assert(Until(() => ServerCharacter(name.ToLower()) != Unity.Entities.Entity.Null), "other player joined");
        return world;
    }

    static void Assert(bool condition, string what)
    {
        if (!condition) throw new Exception("Failed: " + what);
    }

    /// <summary>The server's character entity of that character name.</summary>
    public static Unity.Entities.Entity ServerCharacter(string name)
    {
        var em = Unity.NetCode.ClientServerBootstrap.ServerWorld.EntityManager;
        foreach (var e in em.CreateEntityQuery(typeof(CharacterSelectionData), typeof(Unity.Transforms.LocalTransform)).ToEntityArray(Unity.Collections.Allocator.Temp))
            if (em.GetComponentData<CharacterSelectionData>(e).CharacterName.ToString() == name) return e;
        return Unity.Entities.Entity.Null;
    }

    public static T Server<T>(Unity.Entities.Entity e) where T : unmanaged, Unity.Entities.IComponentData =>
        Unity.NetCode.ClientServerBootstrap.ServerWorld.EntityManager.GetComponentData<T>(e);

    /// <summary>Logs in a new account and joins with a new character.</summary>
    public void JoinAs(string user, string password, string name)
    {
        Login(user, password);
        Assert(Until(() => Scene.Find("Character").activeSelf), "character screen");
        Join(name);
        Assert(Until(() => LocalPlayer() != Unity.Entities.Entity.Null), "joined");
    }

    public void Dispose() => Host.Stop();
}
