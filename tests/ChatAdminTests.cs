/*
 * Tests the chat box and the admin panel. A chat line goes from a client's request to the server,
 * back to every client as a broadcast and onto the chat box, where the tests count shown lines by
 * scanning the scene dump from GameHost.Show. Admin tests open the panel with ctrl+shift+p, listen
 * on AdminClientSystem.AdminAccessReceived for the server's answer, and drive teleport and bring
 * through the panel's target field and buttons. Positions are always read from the server world,
 * and the static import of Game lets Send be called unqualified.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;
using Xunit;
using static Game;

public class ChatAdminTests
{
    static Entity Player(string name) => Game.ServerCharacter(name);

    /// <summary>
    /// Reads the server's copy of the character's position, not a client's.
    /// </summary>
    static float3 At(string name) => ClientServerBootstrap.ServerWorld.EntityManager.GetComponentData<LocalTransform>(Player(name)).Position;

    static bool Near(float3 a, float3 b) => math.distance(a, b) < 0.1f;

    /// <summary>
    /// A substring match per dump line, so "pilot: " counts every shown line sent by pilot and
    /// "pilot: line " counts all the numbered ones.
    /// </summary>
    static int Lines(string text) => GameHost.Show().Split('\n').Count(l => l.Contains("Player/Chat/Scroll/Messages/Line(Clone): " + text));

    [Fact]
    public void ALineReachesEveryClientWithTheSendersNameAndGameplayKeysWaitWhileTyping()
    {
        using var game = new Game();
        game.JoinAs("player_one", "pilot123", "pilot");
        var other = game.OtherPlayer("player_two", "miner123", "miner");
        // The other client's broadcasts stay in its world for the test to read (its receive system would show them
        // on the one chat box of this process).
        other.GetExistingSystemManaged<ChatClientReceiveSystem>().Enabled = false;
        var input = Scene.Find("Player/Chat/Input").GetComponent<TMP_InputField>();

        // Enter focuses the chat input; the short wait is needed because the field only takes
        // focus at the next LateUpdate.
        game.Do("key enter", "wait 0.1");
        Assert.True(input.isFocused);
        var start = At("pilot");
        game.Do("type Player/Chat/Input hello miner", "key w 1");
        // While the field is focused, holding w does not move the character, so its position stays
        // within 0.1 of where it was.
        Assert.True(Near(start, At("pilot")));
        game.Do("key enter");
        // Exactly one line, so the message is shown once and not duplicated.
        Assert.True(game.Until(() => Lines("pilot: hello miner") == 1));
        var em = other.EntityManager;
        Assert.True(game.Until(() => em.CreateEntityQuery(typeof(ChatMessageBroadcast)).ToComponentDataArray<ChatMessageBroadcast>(Allocator.Temp).ToArray()
            .Any(b => b.SenderName.ToString() == "pilot" && b.Message.ToString() == "hello miner")));
        game.Do("key escape", "wait 0.1");
        // Escape takes focus away from the input again.
        Assert.False(input.isFocused);

        // Sent from the other client's world, so the line shows with the other player's name.
        Send(other, new ChatMessageRequest { Message = "hi pilot" });
        Assert.True(game.Until(() => Lines("miner: hi pilot") == 1));

        // A line past the 61 UTF-8 bytes a message holds is cut on a whole character, not lost.
        game.Do("key enter", "type Player/Chat/Input " + string.Concat(Enumerable.Repeat("こんにちは", 5)), "key enter");
        // The five repeats are 25 characters of 3 UTF-8 bytes each, 75 bytes; 61 bytes hold 20
        // whole characters (60 bytes), which is exactly four repeats.
        Assert.True(game.Until(() => Lines("pilot: " + string.Concat(Enumerable.Repeat("こんにちは", 4))) == 1));
    }

    [Fact]
    public void AtMostMaxMessagesLinesAreKeptAndEachExpiresAfterItsLifetime()
    {
        using var game = new Game();
        game.JoinAs("player_one", "pilot123", "pilot");
        // All nine requests are queued from the local client world in the same frame.
        for (int i = 1; i <= 9; i++) Send(ClientServerBootstrap.ClientWorld, new ChatMessageRequest { Message = "line " + i });

        // Lines sent in one frame may arrive in any order; the ninth to arrive pushes out the oldest.
        game.Do("wait 9");
        // After nine seconds eight lines remain; the following check gives the rest up to two more
        // seconds to expire.
        Assert.Equal(8, Lines("pilot: line "));
        Assert.True(game.Until(() => Lines("pilot: ") == 0, 2f));
    }

    [Theory]
    [InlineData("sample_admin", "admin123", true)]
    [InlineData("player_one", "pilot123", false)]
    public void TheChordOpensTheAdminPanelOnlyForAnAdminAndClosesIt(string user, string password, bool admin)
    {
        using var game = new Game();
        game.JoinAs(user, password, "someone");
        // Stays null until the server answers the request to open the panel.
        bool? answer = null;
        Action<bool> heard = a => answer = a;
        AdminClientSystem.AdminAccessReceived += heard;
        try
        {
            game.Do("key ctrl+shift+p");
            Assert.True(game.Until(() => answer != null));
            // The short wait lets the panel's shown state follow the answer before it is checked.
            game.Do("wait 0.1");
            Assert.Equal(admin, answer);
            Assert.Equal(admin, Scene.Find("Admin/Panel").activeSelf);
            game.Do("key ctrl+shift+p", "wait 0.1");
            Assert.False(Scene.Find("Admin/Panel").activeSelf);
        }
        finally { AdminClientSystem.AdminAccessReceived -= heard; }
    }

    /// <summary>
    /// The caller owns the returned Game and must dispose it.
    /// </summary>
    static Game AdminWithPanel()
    {
        var game = new Game();
        game.JoinAs("sample_admin", "admin123", "boss");
        game.Do("key ctrl+shift+p");
        Assert.True(game.Until(() => Scene.Find("Admin/Panel").activeSelf));
        return game;
    }

    [Fact]
    public void TeleportMovesTheAdminBringMovesThePlayerBringAllMovesEveryone()
    {
        using var game = AdminWithPanel();
        game.OtherPlayer("player_one", "pilot123", "pilot");
        game.Do("key w 2", "wait 0.5");
        // Teleport and bring place the mover two units along +x from the target, so positions are
        // compared with this offset.
        var right = new float3(2f, 0f, 0f);
        // Before any command the two are not already in that relative place, so the next check
        // proves a move.
        Assert.False(Near(At("boss"), At("pilot") + right));

        // The target is typed as "Pilot" for a character named "pilot" and is still found.
        game.Do("type Admin/Panel/Target Pilot", "click Admin/Panel/TeleportButton");
        Assert.True(game.Until(() => Near(At("boss"), At("pilot") + right)));
        game.Do("click Admin/Panel/BringButton");
        Assert.True(game.Until(() => Near(At("pilot"), At("boss") + right)));
        // Pilot walks away again, so Bring All must move the player back next to boss.
        game.Do("key w 2", "wait 0.5", "click Admin/Panel/BringAllButton");
        Assert.True(game.Until(() => Near(At("pilot"), At("boss") + right)));
    }

    [Fact]
    public void AnUnknownNameFailsAndANonAdminsCommandIsRefused()
    {
        using var game = AdminWithPanel();
        var other = game.OtherPlayer("player_one", "pilot123", "pilot");
        var log = new StringWriter();
        var stdout = Console.Out;
        // Console output goes to a buffer so the server's warnings can be checked; the finally
        // block restores it even when an assert fails.
        Console.SetOut(TextWriter.Synchronized(log));
        try
        {
            game.Do("type Admin/Panel/Target nobody", "click Admin/Panel/TeleportButton");
            Assert.True(game.Until(() => log.ToString().Contains("Warning: [ADMIN] Target player not found.")));

            var boss = At("boss");
            // The non-admin sends the command straight to the server without the panel; it is
            // refused and boss stays where it was.
            Send(other, new AdminCommandRpc { Command = AdminCommandType.BringPlayer, TargetName = "boss" });
            Assert.True(game.Until(() => log.ToString().Contains("Warning: [ADMIN] Unauthorized.")));
            Assert.True(Near(boss, At("boss")));
        }
        finally { Console.SetOut(stdout); }
    }
}
