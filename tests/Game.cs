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

    /// <summary>Runs frames until the condition holds, for at most that many seconds of game time.</summary>
    public bool Until(Func<bool> condition, float seconds = 10f)
    {
        for (float t = 0; t < seconds; t += GameHost.FrameTime)
        {
            if (condition()) return true;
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

    /// <summary>On the character screen: names a new character and joins, until the player's screen is up.</summary>
    public void Join(string name)
    {
        if (!Until(() => Scene.Find("Character").activeSelf)) throw new TimeoutException("no character screen");
        Do($"type Character/PlayerName {name}", "click Character/JoinButton");
        if (!Until(() => Scene.Find("Player").activeSelf)) throw new TimeoutException("not in game");
    }

    public void Dispose() => Host.Stop();
}
