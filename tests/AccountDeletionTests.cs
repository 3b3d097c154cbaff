using System;
using System.IO;
using System.Linq;
using TMPro;
using Xunit;

/// <summary>Deleting an account from the options panel, through the running account service's stand-in.</summary>
public class AccountDeletionTests : IDisposable
{
    /// <summary>
    /// Kept so Dispose can put the real console back; xUnit builds a new instance per test, so each
    /// test gets its own empty log buffer.
    /// </summary>
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    public AccountDeletionTests()
    {
        AuthService.EnsureStarted();
        // Synchronized makes each write to the buffer whole even when several threads write at
        // once.
        Console.SetOut(TextWriter.Synchronized(log));
    }

    public void Dispose() => Console.SetOut(console);

    /// <summary>
    /// A substring search over everything logged so far, so a line written at any earlier point in
    /// the test also matches.
    /// </summary>
    bool Logged(string line) => log.ToString().Contains(line);

    /// <summary>
    /// Blocks on the service call through Result and is true if any pending deletion names the
    /// account.
    /// </summary>
    static bool Pending(string account) =>
        NodeAuthService.GetPendingDeletionsAsync().Result.Any(d => d.accountId == account);

    /// <summary>
    /// For example, player_one gives DataPath/AccountDeletions/player_one.pending.
    /// </summary>
    static string Marker(Game game, string account) => Path.Combine(game.DataPath, "AccountDeletions", account + ".pending");

    /// <summary>Logs in, joins with a new character and waits for its record and quest file.</summary>
    static (string record, string quests) Join(Game game, string user, string password, string name)
    {
        game.JoinAs(user, password, name);
        // The record is keyed by login name and the quest file by character name: player_one
        // joining as ace gives Players/player_one.dat and Quests/ace.quest.
        var record = Path.Combine(game.DataPath, "Players", user + ".dat");
        var quests = Path.Combine(game.DataPath, "Quests", name + ".quest");
        Assert.True(game.Until(() => File.Exists(record) && File.Exists(quests)));
        return (record, quests);
    }

    static void ConfirmDelete(Game game, string password) =>
        game.Do("click Options/Panel/DeleteAccountButton", $"type Options/Panel/DeleteConfirmation/Password {password}",
            "click Options/Panel/DeleteConfirmation/ConfirmButton");

    static void AssertLoginRefused(Game game, string user, string password)
    {
        // Waits for the login screen to be shown again before typing the credentials.
        Assert.True(game.Until(() => Scene.Find("Login/User").activeInHierarchy));
        game.Login(user, password);
        Assert.True(game.Until(() =>
            Scene.Find("Login/ErrorText").GetComponent<TMP_Text>().text == "Account deletion in progress"));
    }

    [Fact]
    public void DeletingTheAccountRemovesItsRecordAndQuestsQuitsTheClientAndRefusesTheNextLogin()
    {
        // Declared outside the using block so the paths can still be checked after the first Game
        // is disposed.
        string data, record, quests;
        using (var game = new Game())
        {
            data = game.DataPath;
            (record, quests) = Join(game, "player_one", "pilot123", "ace");
            game.Do("key f10");
            Assert.True(Scene.Find("Options/Panel").activeSelf);
            ConfirmDelete(game, "pilot123");
            // A confirmed deletion quits the client, which shows as its host no longer running.
            Assert.True(game.Until(() => !game.Host.Running));
            Assert.True(File.Exists(Marker(game, "player_one")));
        }
        // Checked only after the first Game is disposed, since the files are expected to be gone
        // by then.
        Assert.False(File.Exists(record));
        Assert.False(File.Exists(quests));
        Assert.True(Logged("[AccountDeletion] Local cleanup completed: player_one"));

        // The second Game reuses the same data folder.
        using var restarted = new Game("", data);
        // The login is tried only once the service no longer lists the deletion as pending.
        Assert.True(restarted.Until(() => !Pending("player_one")));
        AssertLoginRefused(restarted, "player_one", "pilot123");
    }

    [Fact]
    public void AWrongPasswordIsRefusedAndLeavesEverythingInPlace()
    {
        using var game = new Game();
        var (record, quests) = Join(game, "player_three", "trader123", "cleo");
        game.Do("key f10");
        ConfirmDelete(game, "wrong");
        Assert.True(game.Until(() => Logged("Node did not confirm deletion: player_three (Invalid credentials)")));
        // One more second lets any late effect of the refused request show up before everything is
        // checked as untouched.
        game.Do("wait 1");

        Assert.True(game.Host.Running);
        Assert.True(File.Exists(record) && File.Exists(quests));
        Assert.False(File.Exists(Marker(game, "player_three")));
        Assert.False(Pending("player_three"));
    }

    [Fact]
    public void ADeletionLeftPendingIsFinishedAfterARestart()
    {
        string data, record, quests;
        using (var game = new Game())
        {
            data = game.DataPath;
            (record, quests) = Join(game, "player_two", "miner123", "bea");
        }
        // The service accepts the deletion while no game server runs to finish it.
        Assert.True(NodeAuthService.RequestDeletionAsync("player_two", "miner123", Guid.NewGuid().ToString("D")).Result.Success);
        Assert.True(Pending("player_two"));

        using var restarted = new Game("", data);
        // The restarted game finishes the pending deletion on its own and logs the service's
        // acknowledgement.
        Assert.True(restarted.Until(() => Logged("[AccountDeletion] Node ACK confirmed: player_two")));
        Assert.False(File.Exists(record));
        Assert.False(File.Exists(quests));
        Assert.False(Pending("player_two"));
        AssertLoginRefused(restarted, "player_two", "miner123");
    }
}
