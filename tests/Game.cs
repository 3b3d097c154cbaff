using System;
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

    public static string TextAt(string path) => Scene.Find(path).GetComponent<TMPro.TMP_Text>().text;

    public void Dispose() => Host.Stop();
}
