// The start: plays the engine's part for this game. It creates the worlds for the mode it is given,
// runs frames at 60 per second, and turns typed lines into input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;

public class GameHost
{
    public const float FrameTime = 1f / 60f;
    public bool Running { get; private set; }
    float waitRemaining;

    /// <summary>mode: "--server", "--client", or anything else for client and server in one process.</summary>
    public void Start(string mode)
    {
        ClientServerBootstrap.RequestedPlayType = mode == "--server" ? ClientServerBootstrap.PlayType.Server
            : mode == "--client" ? ClientServerBootstrap.PlayType.Client : ClientServerBootstrap.PlayType.ClientAndServer;
        if (mode == "--server") Environment.SetEnvironmentVariable("UNITY_BATCH_MODE", "1");
        var game = typeof(ServerListenSystem).Assembly;
        EngineLoop.RunInitializeOnLoadMethods(game, false);
        new ClientServerBootstrap().Initialize("Default World");
        EngineLoop.WorldsUpdate = () =>
        {
            foreach (var world in World.All.ToList())
                if (world.IsCreated) world.Update();
        };
        EngineLoop.RunInitializeOnLoadMethods(game, true);
        Running = true;
    }

    public void RunFrame()
    {
        EngineLoop.RunFrame(FrameTime);
        if (waitRemaining > 0) waitRemaining -= FrameTime;
        if (EngineLoop.QuitRequested) Running = false;
    }

    /// <summary>True while a `wait` is still running: the next command waits for it.</summary>
    public bool Busy => waitRemaining > 0;

    public void Execute(string line)
    {
        var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0 || parts[0].StartsWith("#")) return;
        string arg = parts.Length > 1 ? parts[1] : "";
        switch (parts[0])
        {
            case "wait": waitRemaining = float.Parse(arg, CultureInfo.InvariantCulture); break;
            case "quit": Running = false; break;
            default: Console.WriteLine($"[host] Unknown command: {line}"); break;
        }
    }

    public void Stop()
    {
        EngineLoop.Shutdown();
        World.DisposeAllWorlds();
        Running = false;
    }

    public static int Main(string[] args)
    {
        var host = new GameHost();
        host.Start(args.FirstOrDefault() ?? "");
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string l;
            while ((l = Console.ReadLine()) != null) lines.Add(l);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        var clock = Stopwatch.StartNew();
        long frame = 0;
        while (host.Running)
        {
            if (!host.Busy)
            {
                if (lines.TryTake(out var line)) host.Execute(line);
                else if (lines.IsCompleted) break;
            }
            if (!host.Running) break;
            host.RunFrame();
            frame++;
            var ahead = TimeSpan.FromSeconds(frame * FrameTime) - clock.Elapsed;
            if (ahead > TimeSpan.Zero) Thread.Sleep(ahead);
        }
        host.Stop();
        return 0;
    }
}
