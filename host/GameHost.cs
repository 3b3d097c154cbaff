// The start: plays the engine's part for this game. It creates the worlds for the mode it is given,
// runs frames at 60 per second, and turns typed lines into input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using Unity.Entities;
using TMPro;
using Unity.NetCode;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class GameHost
{
    /// <summary>
    /// One frame is 1/60 s (about 0.0167). RunFrame advances the engine and both countdowns by this
    /// step, and Main paces its real-time clock by it.
    /// </summary>
    public const float FrameTime = 1f / 60f;
    public bool Running { get; private set; }
    /// <summary>
    /// Both count down by FrameTime on each RunFrame, and Busy is true while either is above zero.
    /// A `wait 0.5` therefore keeps Main from taking the next line for about 30 frames.
    /// </summary>
    float waitRemaining, holdRemaining;
    /// <summary>
    /// These are the keys pressed by the last `key` command. RunFrame releases all of them when
    /// holdRemaining runs out, then empties the array.
    /// </summary>
    Key[] heldKeys = new Key[0];
    /// <summary>
    /// A value of -1 means no button is held. A plain `mouse X Y left|right` click sets this, and
    /// RunFrame releases it together with the keys when the hold ends.
    /// </summary>
    int heldButton = -1;

    /// <summary>mode: "--server", "--client", or anything else for client and server in one process.</summary>
    public void Start(string mode)
    {
        // Only the exact strings "--server" and "--client" pick a single world kind. An empty or
        // any other mode gets both client and server.
        ClientServerBootstrap.RequestedPlayType = mode == "--server" ? ClientServerBootstrap.PlayType.Server
            : mode == "--client" ? ClientServerBootstrap.PlayType.Client : ClientServerBootstrap.PlayType.ClientAndServer;
        // Only the server run sets this variable, and it is set before the initialize methods and
        // the bootstrap below run.
        if (mode == "--server") Environment.SetEnvironmentVariable("UNITY_BATCH_MODE", "1");
        // This is the game's assembly, reached through one of its types, for scanning for
        // initialize methods.
        var game = typeof(ServerListenSystem).Assembly;
        // This is the first of two passes over the game's initialize methods. This one runs before
        // any world exists; the pass with true runs once the worlds, subscenes and update hook are
        // in place.
        EngineLoop.RunInitializeOnLoadMethods(game, false);
        Scene.ProjectSettings();
        // The worlds are created according to RequestedPlayType, so that value has to be set above
        // before this call.
        new ClientServerBootstrap().Initialize("Default World");
        // The world list is copied before looping. Only server and client worlds get the subscene;
        // any other world is skipped.
        foreach (var world in World.All.ToList())
            if (world.IsServer() || world.IsClient()) Scene.LoadSubscene(world);
        // This is the per-frame hook that the engine loop calls to update the worlds. Each call
        // copies the list again and skips worlds that are no longer created.
        EngineLoop.WorldsUpdate = () =>
        {
            foreach (var world in World.All.ToList())
                if (world.IsCreated) world.Update();
        };
        EngineLoop.RunInitializeOnLoadMethods(game, true);
        // Scene parts are built for each world that exists, so a client-and-server run builds
        // both.
        if (ClientServerBootstrap.ServerWorld != null) Scene.BuildServer();
        if (ClientServerBootstrap.ClientWorld != null) Scene.BuildClient();
        // Main's loop runs only while this is true, so it is set last, once setup has finished.
        Running = true;
    }

    public void RunFrame()
    {
        InputStandIn.BeginFrame();
        EngineLoop.RunFrame(FrameTime);
        if (waitRemaining > 0) waitRemaining -= FrameTime;
        // The small tolerance releases a hold despite float rounding. With the default one-frame
        // hold, FrameTime minus FrameTime is 0, so the keys are released after exactly one frame.
        // A 0.5 s hold is released after about 30 frames.
        if (holdRemaining > 0 && (holdRemaining -= FrameTime) <= 0.0001f)
        {
            foreach (var key in heldKeys) InputStandIn.SetKey(key, false);
            if (heldButton >= 0) InputStandIn.SetMouseButton(heldButton, false);
            heldKeys = new Key[0];
            heldButton = -1;
            holdRemaining = 0;
        }
        // A quit asked for by the game ends Main's loop after this frame.
        if (EngineLoop.QuitRequested) Running = false;
    }

    /// <summary>True while a `wait` or a held key is still running: the next command waits for it.</summary>
    public bool Busy => waitRemaining > 0 || holdRemaining > 0;

    public void Execute(string line)
    {
        // The line is split only at its first space into a command and the rest. For example,
        // `type Login/User abc def` gives "type" and "Login/User abc def".
        var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are ignored.
        if (parts.Length == 0 || parts[0].StartsWith("#")) return;
        string arg = parts.Length > 1 ? parts[1] : "";
        switch (parts[0])
        {
            // This replaces any remaining wait rather than adding to it. Busy then holds back the
            // next command until the wait has run down.
            case "wait": waitRemaining = float.Parse(arg, CultureInfo.InvariantCulture); break;
            case "quit": Running = false; break;
            case "type": Type(arg); break;
            case "click": Click(arg); break;
            case "key": Press(arg); break;
            case "mouse": Mouse(arg); break;
            case "slide": Slide(arg); break;
            case "show": Console.Write(Show()); break;
            default: Console.WriteLine($"[host] Unknown command: {line}"); break;
        }
    }

    /// <summary>
    /// The component is looked up on the object at that scene path. A missing object or component
    /// is reported on the console and gives null, and each caller then does nothing.
    /// </summary>
    static T Control<T>(string path) where T : Component
    {
        var control = Scene.Find(path)?.GetComponent<T>();
        if (control == null) Console.WriteLine($"[host] No {typeof(T).Name} at {path}");
        return control;
    }

    /// <summary>type PATH TEXT: focuses the input field and sets its text as typing would.</summary>
    void Type(string arg)
    {
        // The path ends at the first space, and the text keeps any spaces after it. With no text,
        // the field is set to empty.
        var parts = arg.Split(' ', 2);
        var field = Control<TMP_InputField>(parts[0]);
        // Inactive or non-interactable fields are left as they are, as they would be for someone
        // typing.
        if (field == null || !field.IsActive() || !field.IsInteractable()) return;
        // The field becomes the selected object, the way a click would focus it. This is skipped
        // when no EventSystem exists.
        EventSystem.current?.SetSelectedGameObject(field.gameObject);
        field.text = parts.Length > 1 ? parts[1] : "";
    }

    /// <summary>click PATH: the button's onClick, only while it is active and interactable.</summary>
    static void Click(string path) =>
        Control<Button>(path)?.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });

    /// <summary>slide PATH VALUE: drags the slider to that value, only while it is active and interactable.</summary>
    static void Slide(string arg)
    {
        var parts = arg.Split(' ', 2);
        var slider = Control<Slider>(parts[0]);
        // The value is parsed with the invariant culture, so a decimal point is always "."
        // whatever the system locale.
        if (slider != null && slider.IsActive() && slider.IsInteractable()) slider.value = float.Parse(parts[1], CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// "ctrl", "shift" and "alt" map to the left-hand keys. Any other name is parsed
    /// case-insensitively as a Key name, so "ctrl+s" gives LeftCtrl and S. An unknown name throws
    /// ArgumentException, which Press catches.
    /// </summary>
    static Key KeyNamed(string name) => name.ToLowerInvariant() switch
    {
        "ctrl" => Key.LeftCtrl,
        "shift" => Key.LeftShift,
        "alt" => Key.LeftAlt,
        var n => Enum.Parse<Key>(n, true),
    };

    /// <summary>key KEY[+KEY…] [SECONDS]: presses the keys, holds them that long (else one frame) and releases them.</summary>
    void Press(string arg)
    {
        var parts = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // An unknown name anywhere in the combination stops the command before any key is pressed.
        try { heldKeys = parts[0].Split('+').Select(KeyNamed).ToArray(); }
        catch (ArgumentException) { Console.WriteLine($"[host] Unknown key: {parts[0]}"); return; }
        // All keys of the combination go down together in the same frame.
        foreach (var key in heldKeys) InputStandIn.SetKey(key, true);
        // With no seconds given, the keys are held for one frame. `key space 0.5` keeps Busy true
        // for about 30 frames before RunFrame releases them.
        holdRemaining = parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : FrameTime;
    }

    /// <summary>
    /// mouse X Y [left|right [down|up] | scroll AMOUNT]: moves the pointer there, and clicks there if a
    /// button is named; down presses it and holds it across later commands until up; scroll turns the wheel.
    /// </summary>
    void Mouse(string arg)
    {
        var parts = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The pointer moves first, so every form of the command also positions the mouse.
        InputStandIn.SetMousePosition(new Vector2(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture)));
        // With only X and Y given, the command is just a move.
        if (parts.Length < 3) return;
        if (parts[2] == "scroll")
        {
            // Only the vertical wheel is turned, by the given amount.
            InputStandIn.AddScroll(new Vector2(0f, float.Parse(parts[3], CultureInfo.InvariantCulture)));
            return;
        }
        // Any button word other than "right" means the left button (0).
        int button = parts[2] == "right" ? 1 : 0;
        // With "down" or "up", the button state is set with no hold and no Busy. A pressed button
        // stays down through later commands. Any fourth word other than "down" releases it.
        if (parts.Length > 3) { InputStandIn.SetMouseButton(button, parts[3] == "down"); return; }
        // A plain click presses the button for one frame. RunFrame then releases it through
        // heldButton.
        heldButton = button;
        InputStandIn.SetMouseButton(heldButton, true);
        holdRemaining = FrameTime;
    }

    /// <summary>What a screen would show: each active text, input field and button with its path and text, the fog's density, the camera, the visuals, and the ghosts where they stand.</summary>
    public static string Show()
    {
        var text = new System.Text.StringBuilder();
        // Sorting by instance ID keeps the listing order stable from one call to the next. Only
        // active objects are found.
        foreach (var t in UnityEngine.Object.FindObjectsByType<TMP_Text>(FindObjectsSortMode.InstanceID))
        {
            var parent = t.transform.parent;
            // Labels inside buttons and input fields are skipped here because they appear on those
            // controls' own lines below.
            if (parent != null && (parent.GetComponent<Button>() != null || parent.GetComponent<TMP_InputField>() != null)) continue;
            // Rich text shows without its tags (what is inside <noparse> shows as written).
            string shown = t.richText ? System.Text.RegularExpressions.Regex.Replace(t.text, "<noparse>(.*?)</noparse>|<[^>]*>", m => m.Groups[1].Value) : t.text;
            // Texts that are empty after tags are removed are not listed.
            if (shown != "") text.AppendLine($"  text   {Scene.PathOf(t.transform)}: {shown}");
        }
        foreach (var f in UnityEngine.Object.FindObjectsByType<TMP_InputField>(FindObjectsSortMode.InstanceID))
            text.AppendLine($"  input  {Scene.PathOf(f.transform)}: {f.textComponent?.text}{(f.isFocused ? "  (focused)" : "")}");
        foreach (var b in UnityEngine.Object.FindObjectsByType<Button>(FindObjectsSortMode.InstanceID))
            text.AppendLine($"  button {Scene.PathOf(b.transform)}: {b.GetComponentInChildren<TMP_Text>()?.text}{(b.interactable ? "" : "  (disabled)")}");
        foreach (var fog in UnityEngine.Object.FindObjectsByType<VolumetricFogVolume>(FindObjectsSortMode.InstanceID))
            text.AppendLine(FormattableString.Invariant($"  fog    {Scene.PathOf(fog.transform)}: density {fog.density:F3}"));
        var camera = Camera.main;
        if (camera != null)
            text.AppendLine(FormattableString.Invariant($"  camera ({camera.transform.position.x:F1}, {camera.transform.position.y:F1}, {camera.transform.position.z:F1}) looking {camera.transform.forward}"));
        foreach (var visual in UnityEngine.Object.FindObjectsByType<EntityPositionFollower>(FindObjectsSortMode.InstanceID))
        {
            var animator = visual.GetComponent<Animator>();
            var audio = visual.GetComponent<AudioSource>();
            // Only follower visuals that have both an Animator and a PlayerAnimation are listed.
            // The footsteps entry names the clip only while the AudioSource is playing.
            if (animator == null || visual.GetComponent<PlayerAnimation>() == null) continue;
            text.AppendLine(FormattableString.Invariant($"  visual {visual.name}: Speed {animator.GetFloat("Speed"):F2} IsRunning {animator.GetBool("IsRunning")} IsJumping {animator.GetBool("IsJumping")} IsGrounded {animator.GetBool("IsGrounded")} Emote1 {animator.GetBool("Emote1")}; footsteps {(audio != null && audio.isPlaying ? audio.clip.name : "silent")}"));
        }
        // Ghosts are read from the client world only, so a server-only run lists none.
        var world = ClientServerBootstrap.ClientWorld;
        if (world != null && world.IsCreated)
        {
            var em = world.EntityManager;
            using var ids = em.CreateEntityQuery(typeof(NetworkId)).ToComponentDataArray<NetworkId>(Unity.Collections.Allocator.Temp);
            // This is the local connection's id when exactly one NetworkId exists, and otherwise
            // -1, in which case no ghost is marked "(you)".
            int me = ids.Length == 1 ? ids[0].Value : -1;
            foreach (var e in em.CreateEntityQuery(typeof(GhostInstance), typeof(Unity.Transforms.LocalTransform)).ToEntityArray(Unity.Collections.Allocator.Temp))
            {
                var t = em.GetComponentData<Unity.Transforms.LocalTransform>(e);
                var p = t.Position;
                var forward = Unity.Mathematics.math.forward(t.Rotation);
                // Yaw in degrees is measured from +Z toward +X. Facing +Z gives 0, facing +X gives
                // 90, and facing -X gives -90.
                float yaw = Unity.Mathematics.math.degrees(Unity.Mathematics.math.atan2(forward.x, forward.z));
                // The projected point is 1 m above the ghost's position. Without a main camera it
                // is zero, and the screen part is then left out.
                var screen = camera != null ? camera.WorldToScreenPoint((Vector3)p + Vector3.up) : Vector3.zero;
                // The first matching component chooses the label, checked in this order. An entity
                // that matches none of them shows its entity name.
                string what = em.HasComponent<CharacterSelectionData>(e) ? "player " + em.GetComponentData<CharacterSelectionData>(e).CharacterName
                    : em.HasComponent<NPCStats>(e) ? "npc " + em.GetComponentData<NPCStats>(e).NPCName
                    : em.HasComponent<Forestry.TreeGrowthState>(e) ? FormattableString.Invariant($"tree, scale {t.Scale:F2}")
                    : em.HasComponent<ShipOwner>(e) ? $"ship {em.GetComponentData<ShipOwner>(e).ShipID} of {em.GetComponentData<ShipOwner>(e).OwnerCharName}"
                    : em.HasComponent<MineralResource>(e) ? Deposit(em.GetComponentData<MineralResource>(e))
                    : em.GetName(e);
                // "(you)" needs both ownership by this connection's id and character data, so
                // owned ships or other non-character ghosts are never marked.
                bool mine = em.HasComponent<GhostOwner>(e) && em.GetComponentData<GhostOwner>(e).NetworkId == me && em.HasComponent<CharacterSelectionData>(e);
                // Screen coordinates are added only when the point is in front of the camera (z >
                // 0) and inside the screen's bounds.
                text.AppendLine(FormattableString.Invariant($"  at     ({p.x:F1}, {p.y:F1}, {p.z:F1}) yaw {yaw:F0} {what}{(mine ? "  (you)" : "")}{(screen.z > 0 && screen.x >= 0 && screen.y >= 0 && screen.x <= Screen.width && screen.y <= Screen.height ? $"  screen ({screen.x:F0}, {screen.y:F0})" : "")}"));
            }
        }
        return "[show]\n" + text;
    }

    /// <summary>
    /// This formats as "deposit ID, Type available/max", for example "deposit 1, Iron 40/100".
    /// </summary>
    static string Deposit(MineralResource r) => $"deposit {r.ResourceId}, {r.MineralType} {r.AvailableMinerals}/{r.MaxMinerals}";

    public void Stop()
    {
        // The engine loop is shut down before the worlds are disposed.
        EngineLoop.Shutdown();
        World.DisposeAllWorlds();
        Running = false;
    }

    public static int Main(string[] args)
    {
        var host = new GameHost();
        // The first argument is the mode. With no arguments it is "", which means client and
        // server in one process.
        host.Start(args.FirstOrDefault() ?? "");
        // Lines are read on a separate thread and queued, so a ReadLine that is still waiting
        // never stops frames from running.
        var lines = new BlockingCollection<string>();
        // The reader thread is a background thread, so it does not keep the process alive once
        // Main returns.
        new Thread(() =>
        {
            string l;
            while ((l = Console.ReadLine()) != null) lines.Add(l);
            // End of input marks the queue complete, and Main leaves its loop once the queue is
            // also empty.
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        var clock = Stopwatch.StartNew();
        long frame = 0;
        while (host.Running)
        {
            // At most one command is taken per frame, and only when no wait or hold is running.
            // When no line is ready yet, the frame runs anyway.
            if (!host.Busy)
            {
                if (lines.TryTake(out var line)) host.Execute(line);
                else if (lines.IsCompleted) break;
            }
            // A `quit` command ends the loop before another frame runs.
            if (!host.Running) break;
            host.RunFrame();
            frame++;
            // Frame n should end at n/60 s of real time. After frame 60, with 0.9 s elapsed, the
            // loop sleeps 0.1 s. When behind, it does not sleep, so the frames run back to back
            // until they catch up.
            var ahead = TimeSpan.FromSeconds(frame * FrameTime) - clock.Elapsed;
            if (ahead > TimeSpan.Zero) Thread.Sleep(ahead);
        }
        host.Stop();
        return 0;
    }
}
