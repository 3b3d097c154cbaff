/*
 * Tests mining, deposit refill and mineral trading through the real host. Most tests start from a
 * joined character, and AtTheIronDeposit also walks it into range of the iron deposit. Assertions
 * read server components, the client's replicated copies, the on-screen text and the saved player
 * snapshot, because each trails the one before it by a few frames. Trade hooks the response event
 * so that server refusals can be checked without the UI.
 */
using System.Collections.Generic;
using System.Linq;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>The mining jobs: mining a deposit, deposits refilling, trading minerals at Reeya, and the rules of a trade.</summary>
public class MiningTests
{
    /// <summary>
    /// Server holds the authoritative components, and Client holds the default client world's
    /// replicated copies, which can lag a few frames behind.
    /// </summary>
    static EntityManager Server => ClientServerBootstrap.ServerWorld.EntityManager;
    static EntityManager Client => ClientServerBootstrap.ClientWorld.EntityManager;

    /// <summary>
    /// Single throws when no deposit or more than one deposit has that id, so a duplicated id fails
    /// the test.
    /// </summary>
    static Entity Deposit(EntityManager em, int resourceId) => em.CreateEntityQuery(typeof(MineralResource)).ToEntityArray(Allocator.Temp).ToArray()
        .Single(e => em.GetComponentData<MineralResource>(e).ResourceId == resourceId);
    static long Left(EntityManager em, int resourceId) => em.GetComponentData<MineralResource>(Deposit(em, resourceId)).AvailableMinerals;

    /// <summary>
    /// The character is looked up in lower case, matching how OtherPlayer looks up joined names.
    /// </summary>
    static PlayerMinerals Minerals => Game.Server<PlayerMinerals>(Game.ServerCharacter("tester"));
    static int Credits => Game.Server<PlayerInventoryData>(Game.ServerCharacter("tester")).Credits;

    static PlayerDataSnapshot Saved()
    {
        // Reads the persisted record for the account, so assertions can check what was saved and
        // not only the live components.
        Assert.True(ClientServerBootstrap.ServerWorld.GetExistingSystemManaged<PlayerDatabaseSystem>().TryGetPlayer("player_one", out var saved));
        return saved;
    }

    /// <summary>
    /// Shown returns null for this path while the prompt is hidden.
    /// </summary>
    const string Prompt = "Prompt/Panel/Text";

    /// <summary>A new character "Tester" that has walked from the spawn 55° left for 9 s, into the iron deposit's range.</summary>
    static Game AtTheIronDeposit()
    {
        var game = new Game();
        // If setup fails, the game is disposed before rethrowing, so the host stops. On success
        // the caller disposes it.
        try
        {
            game.JoinAs("player_one", "pilot123", "Tester");
            Assert.Equal(new long[] { 15000, 15000 }, new[] { Left(Server, 1), Left(Server, 2) });
            // At 150 degrees a second, holding A for 0.366 s turns about 55° (0.366 × 150 ≈ 54.9).
            game.Do("key a 0.366", "key w 9");
            Assert.True(game.Until(() => Shown(Prompt) == "Press E to mine Iron"));
            return game;
        }
        catch { game.Dispose(); throw; }
    }

    [Fact]
    public void MiningTakesFromTheDepositIntoTheInventoryEveryThreeSecondsUntilEStopsIt()
    {
        using var game = AtTheIronDeposit();
        game.Do("key i", "key e");
        // The first tick lands within 0.5 s of pressing E and gives 1 or 2 iron.
        Assert.True(game.Until(() => Minerals.Iron > 0, 0.5f));
        int first = Minerals.Iron;
        Assert.InRange(first, 1, 2);
        Assert.Equal(15000 - first, Left(Server, 1));
        Assert.True(game.Until(() => Shown(Prompt) == $"Mined {first} Iron"));
        // The client's copy of the deposit lags behind the server, so this waits for it.
        Assert.True(game.Until(() => Shown("Inventory/Panel/List/MineralSlot(Clone)/Amount") == first.ToString() && Left(Client, 1) == 15000 - first));

        // After 2.4 s no second tick has landed yet, but one lands within the next second. That
        // places it between 2.4 and 3.4 s, consistent with a three-second interval.
        game.Do("wait 2.4");
        Assert.Equal(first, Minerals.Iron);
        Assert.True(game.Until(() => Minerals.Iron > first, 1f));
        int iron = Minerals.Iron;
        Assert.InRange(iron - first, 1, 2);
        Assert.Equal(15000 - iron, Left(Server, 1));
        Assert.Equal(15000, Left(Server, 2));
        Assert.Equal(iron, Saved().Iron);
        Assert.True(game.Until(() => Shown("Inventory/Panel/List/MineralSlot(Clone)/Amount") == iron.ToString()));

        // Pressing E again stops mining, and 4 s is longer than one interval, so a running job
        // would have added iron.
        game.Do("key e", "wait 4");
        Assert.Equal(iron, Minerals.Iron);

        // Mining again, then running on past the deposit: out of range the prompt goes before it
        // would have faded, and E mines nothing.
        game.Do("key e");
        Assert.True(game.Until(() => Minerals.Iron > iron, 0.5f));
        iron = Minerals.Iron;
        // R switches to running, so one second carries the character past the deposit.
        game.Do("key r", "key w 1");
        Assert.True(game.Until(() => Shown(Prompt) == null, 1.5f));
        game.Do("key e", "wait 4");
        Assert.Equal(iron, Minerals.Iron);
        // Nor does a mining request sent from out of range.
        Send(ClientServerBootstrap.ClientWorld, new MiningRequestRpc { ResourceId = 1 });
        game.Do("wait 0.5");
        Assert.Equal((iron, 15000L - iron), (Minerals.Iron, Left(Server, 1)));
    }

    [Fact]
    public void EveryHourADepositGetsBackATenthOfAPercentOfItsMaximumAtLeastOneAndNoMoreThanTheMaximum()
    {
        using var game = new Game();
        // Both deposits start just below their maximum: iron at 14000 of 15000, gold at 499 of
        // 500.
        Server.SetComponentData(Deposit(Server, 1), new MineralResource { ResourceId = 1, MineralType = MineralType.Iron, AvailableMinerals = 14000, MaxMinerals = 15000 });
        Server.SetComponentData(Deposit(Server, 2), new MineralResource { ResourceId = 2, MineralType = MineralType.Gold, AvailableMinerals = 499, MaxMinerals = 500 });
        // Long frames: Time.deltaTime is capped at maximumDeltaTime, as in Unity.
        float cap = Time.maximumDeltaTime;
        // Raising the cap lets a single frame advance a whole hour instead of being clamped.
        Time.maximumDeltaTime = 3600f;
        try
        {
            // 3500 s is short of an hour, so nothing refills yet.
            EngineLoop.RunFrame(3500f);
            Assert.Equal(new long[] { 14000, 499 }, new[] { Left(Server, 1), Left(Server, 2) });
            // The extra 100 s completes the hour. Iron gains 15 (0.1% of 15000). Gold's 0.1% of
            // 500 is 0.5, so it gains the minimum of 1 and reaches 500.
            EngineLoop.RunFrame(100f);
            Assert.Equal(new long[] { 14015, 500 }, new[] { Left(Server, 1), Left(Server, 2) });
            // In the next hour iron gains another 15, and gold stays at its maximum of 500.
            EngineLoop.RunFrame(3600f);
            Assert.Equal(new long[] { 14030, 500 }, new[] { Left(Server, 1), Left(Server, 2) });
        }
        finally { Time.maximumDeltaTime = cap; }
    }

    [Fact]
    public void ReeyaBuysMinedMineralsAndSellsThemForCreditsAndARefusedTradeShowsWhy()
    {
        using var game = AtTheIronDeposit();
        game.Do("key i", "key e");
        // Ticks come every 3 s at 1 or 2 iron each, so reaching 4 iron can take several ticks; 15
        // s leaves room.
        Assert.True(game.Until(() => Minerals.Iron >= 4, 15f));
        game.Do("key e");
        int iron = Minerals.Iron;

        // Turn 162.5° left, towards Reeya, and walk up to her.
        game.Do("key a 1.083", "key w 5");
        Assert.True(game.Until(() => Shown(Prompt) == "Press E to trade with Reeya"));
        game.Do("key e");
        Assert.Equal("Reeya - Minerals bought and sold.", Shown("Trading/Panel/Title"));
        Assert.Equal("0", Shown("Trading/Panel/Credits"));
        Assert.Equal(("Iron", iron.ToString()), (Shown("Trading/Panel/List/Slot(Clone)/MineralName"), Shown("Trading/Panel/List/Slot(Clone)/Amount")));

        game.Do("click Trading/Panel/List/Slot(Clone)/Sell", "slide Trading/Transaction/Amount 3");
        // The sell price is 5 per unit, so 3 units total 15 credits.
        Assert.Equal(("Price / unit: 5", "3", "Total: 15 credits"),
            (Shown("Trading/Transaction/Price"), Shown("Trading/Transaction/AmountValue"), Shown("Trading/Transaction/Total")));
        game.Do("click Trading/Transaction/ConfirmButton");
        Assert.True(game.Until(() => Shown(Prompt) == "✅ Sell successful"));
        Assert.True(game.Until(() => Shown("Trading/Panel/Credits") == "15" && Shown("Inventory/Panel/Credits") == "15"
            && Shown("Trading/Panel/List/Slot(Clone)/Amount") == (iron - 3).ToString()
            && Shown("Inventory/Panel/List/MineralSlot(Clone)/Amount") == (iron - 3).ToString()));
        // The saved snapshot already holds the new credits and iron.
        Assert.Equal((15, iron - 3), (Saved().Credits, Saved().Iron));

        // A buy at the default amount costs 10: credits go from 15 to 5, and iron rises from iron
        // - 3 to iron - 2.
        game.Do("click Trading/Panel/List/Slot(Clone)/Buy", "click Trading/Transaction/ConfirmButton");
        Assert.True(game.Until(() => Shown(Prompt) == "✅ Buy successful"));
        Assert.True(game.Until(() => Shown("Trading/Panel/Credits") == "5" && Shown("Inventory/Panel/Credits") == "5"
            && Shown("Inventory/Panel/List/MineralSlot(Clone)/Amount") == (iron - 2).ToString()));
        Assert.Equal((5, iron - 2), (Credits, Minerals.Iron));

        // Two units at 10 each cost 20, more than the 5 credits left, so the trade is refused and
        // nothing changes.
        game.Do("click Trading/Panel/List/Slot(Clone)/Buy", "slide Trading/Transaction/Amount 2", "click Trading/Transaction/ConfirmButton");
        Assert.True(game.Until(() => Shown(Prompt) == "❌ Insufficient credits"));
        game.Do("wait 1");
        Assert.Equal((5, iron - 2), (Credits, Minerals.Iron));
        Assert.Equal(("5", (iron - 2).ToString()), (Shown("Trading/Panel/Credits"), Shown("Trading/Panel/List/Slot(Clone)/Amount")));
    }

    /// <summary>Sends a trade request as TradingUI does, and returns the server's answer.</summary>
    static (bool success, string message) Trade<T>(Game game, T request) where T : unmanaged, IRpcCommand
    {
        // The handler is a local function so it can be detached in finally. The event is static,
        // and a handler left attached would collect answers from later tests.
        var answers = new List<(bool, string)>();
        void Answer(bool success, string message, int credits) => answers.Add((success, message));
        MineralTransactionResponseSystem.OnTransactionComplete += Answer;
        try
        {
            var e = Client.CreateEntity();
            Client.AddComponent<SendRpcCommandRequest>(e);
            Client.AddComponentData(e, request);
            Assert.True(game.Until(() => answers.Count > 0));
            // Single fails if the server answered more than once.
            return answers.Single();
        }
        finally { MineralTransactionResponseSystem.OnTransactionComplete -= Answer; }
    }

    [Fact]
    public void TheServerRefusesATradeOverTheCapWithoutTheMineralsOrCreditsOrAtAnotherPrice()
    {
        using var game = new Game();
        game.JoinAs("player_one", "pilot123", "Tester");
        var iron = MineralType.Iron;
        // The cap per trade (1000 iron): one more is refused before the credits are counted.
        Assert.Equal((false, "Invalid amount"), Trade(game, new BuyMineralRequest { MineralType = iron, Amount = 1001, TotalPrice = 10010 }));
        // 1000 passes the amount check and is then refused because the new character has no
        // credits.
        Assert.Equal((false, "Insufficient credits"), Trade(game, new BuyMineralRequest { MineralType = iron, Amount = 1000, TotalPrice = 10000 }));
        // With no iron, a sell of one unit is reported as an invalid amount.
        Assert.Equal((false, "Invalid amount"), Trade(game, new SellMineralRequest { MineralType = iron, Amount = 1, TotalPrice = 5 }));
        // The server's price (10 per iron bought), not the client's.
        Assert.Equal((false, "Price mismatch - potential cheat"), Trade(game, new BuyMineralRequest { MineralType = iron, Amount = 1, TotalPrice = 0 }));
        // A type past the eight known ones is refused, and later trades are still answered.
        Assert.Equal((false, "Invalid mineral type"), Trade(game, new SellMineralRequest { MineralType = (MineralType)8, Amount = 1, TotalPrice = 5 }));
        // This buy is answered right after the refused sell.
        Assert.Equal((false, "Invalid mineral type"), Trade(game, new BuyMineralRequest { MineralType = (MineralType)8, Amount = 1, TotalPrice = 10 }));
        // None of the refused trades changed credits or iron.
        Assert.Equal((0, 0), (Credits, Minerals.Iron));

        // Two sells that arrive in one tick: the second is checked against, and adds to, what the first left.
        Server.SetComponentData(ServerCharacter("tester"), new PlayerMinerals { Iron = 4 });
        Send(ClientServerBootstrap.ClientWorld, new SellMineralRequest { MineralType = iron, Amount = 1, TotalPrice = 5 });
        Send(ClientServerBootstrap.ClientWorld, new SellMineralRequest { MineralType = iron, Amount = 1, TotalPrice = 5 });
        game.Do("wait 1");
        // Two sells of one at 5 each: credits reach 10, and iron falls from 4 to 2.
        Assert.Equal((10, 2), (Credits, Minerals.Iron));
        Assert.Equal((10, 2), (Saved().Credits, Saved().Iron));
    }

    [Fact]
    public void ReeyasWindowShowsTheLocalPlayersCreditsWhenAnotherPlayerJoinedFirst()
    {
        using var game = new Game();
        // The other player joins first, so the local character is not the first player entity
        // created.
        game.OtherPlayer("player_two", "miner123", "Miner");
        game.JoinAs("player_one", "pilot123", "Tester");
        Server.SetComponentData(ServerCharacter("tester"), new PlayerInventoryData { Credits = 50 });
        // Turn 90° left, towards Reeya, 6 m away.
        game.Do("key a 0.6", "key w 2.5");
        Assert.True(game.Until(() => Shown(Prompt) == "Press E to trade with Reeya"));
        game.Do("key e");
        // The window shows the local character's 50 credits, not the other player's.
        Assert.Equal("50", Shown("Trading/Panel/Credits"));
    }
}
