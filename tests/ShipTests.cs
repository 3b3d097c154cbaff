/*
 * Runs whole games to check the ship features. Each fact starts with Join, sometimes after a
 * second player, Bria, has joined in her own client world, and then either walks and clicks
 * through the shipyard UI or sends ship RPCs straight from a client world. Results are read from
 * ship entities in the server and client worlds, from the account's stored ship list through
 * PlayerDatabaseSystem, from character credits and from the shipyard and prompt texts. Buy sets
 * the credits first and waits until the ship exists and money has left, so later steps can rely on
 * the ship entity. Two facts restart on the same data path to check what the database keeps.
 */
using System.Linq;
using TMPro;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>The ship jobs: the shipyard, buying, selling, recalling, boarding and piloting, leaving; and their rules.</summary>
public class ShipTests
{
    /// <summary>
    /// Read anew on each access, so after a restart it reaches the new server world.
    /// </summary>
    static EntityManager Server => ClientServerBootstrap.ServerWorld.EntityManager;
    /// <summary>
    /// Where a bought or recalled ship is expected to stand. Facts compare positions with it
    /// exactly.
    /// </summary>
    static float3 Pad => Scene.LandingPad;

    /// <summary>
    /// Every entity with both ShipOwner and LocalTransform in the given world, so the same query
    /// counts ships on the server or on any client.
    /// </summary>
    static Entity[] Ships(EntityManager em) => em.CreateEntityQuery(typeof(ShipOwner), typeof(LocalTransform)).ToEntityArray(Allocator.Temp).ToArray();
    /// <summary>
    /// Gives Entity.Null when the character owns no ship, and the first one the query returns when
    /// it owns several.
    /// </summary>
    static Entity ShipOf(EntityManager em, string owner) => Ships(em).FirstOrDefault(e => em.GetComponentData<ShipOwner>(e).OwnerCharName.ToString() == owner);
    static float3 Position(EntityManager em, Entity e) => em.GetComponentData<LocalTransform>(e).Position;
    /// <summary>
    /// Horizontal distance only, with y dropped: for example, (0,5,0) and (3,0,4) are 5 apart. This
    /// lets a player standing on a ship be compared with the ship's position.
    /// </summary>
    static float Across(float3 a, float3 b) => math.length(new float3(a.x - b.x, 0f, a.z - b.z));

    /// <summary>
    /// Replaces the whole PlayerInventoryData with one that sets only Credits, so any other fields
    /// take their defaults.
    /// </summary>
    static void SetCredits(string name, int credits) => Server.SetComponentData(Game.ServerCharacter(name), new PlayerInventoryData { Credits = credits });
    static int Credits(string name) => Game.Server<PlayerInventoryData>(Game.ServerCharacter(name)).Credits;
    static string[] Owned(string account)
    {
        // The server's database is keyed by account name, not by character, so facts pass
        // player_one or player_two here.
        var ships = ClientServerBootstrap.ServerWorld.GetExistingSystemManaged<PlayerDatabaseSystem>().GetPlayerShips(new FixedString64Bytes(account));
        return Enumerable.Range(0, ships.Length).Select(i => ships[i].ToString()).ToArray();
    }

    static void Buy(Game game, World world, string name, string shipID, int credits)
    {
        SetCredits(name, credits);
        Send(world, new PurchaseShipRequest { ShipID = shipID });
        // Returns only after the server holds the character's ship and the credits have dropped
        // below the amount set, so a refused purchase fails the fact here.
        Assert.True(game.Until(() => ShipOf(Server, name) != Entity.Null && Credits(name) < credits));
    }

    /// <summary>
    /// A game with player_one's new character "tester" at the spawn point; Bria (player_two) joins
    /// first when asked, as her client world's CleanupVisualsOnDisconnectSystem clears this shared
    /// scene's visuals until she is in game.
    /// </summary>
    static Game Join(bool bria = false) => Join(bria, out _);

    static Game Join(bool bria, out World other)
    {
        var game = new Game();
        try
        {
            // other is null unless bria is true. Bria joins before the player does.
            other = bria ? game.OtherPlayer("player_two", "miner123", "Bria") : null;
            game.JoinAs("player_one", "pilot123", "Tester");
            return game;
        }
        catch { game.Dispose(); throw; }
    }

    /// <summary>Walks up to the Shipwright (10 m ahead, 6 m left of the spawn) and presses E.</summary>
    static void OpenShipyard(Game game)
    {
        game.Do("key a 0.2", "key w 5.5", "key e");
        // The active panel shows that E reached the Shipwright.
        Assert.True(game.Until(() => Scene.Find("ShipTrading/Panel").activeSelf));
    }

    /// <summary>The texts of one named child of each row in a shipyard list (of the row itself with no child).</summary>
    static string[] Rows(string list, string child) => Scene.Find("ShipTrading/Panel/" + list).transform.Cast<Transform>()
        .Where(row => row.gameObject.activeInHierarchy).Select(row => (child == null ? row : row.Find(child)).GetComponent<TMP_Text>().text).ToArray();

    /// <summary>
    /// Clicks the named button on the first active row of the list, passing a fresh pointer event
    /// to OnPointerClick as a mouse click would. Inactive rows are skipped.
    /// </summary>
    static void ClickRow(Game game, string list, string button) =>
        Scene.Find("ShipTrading/Panel/" + list).transform.Cast<Transform>().First(r => r.gameObject.activeInHierarchy)
            .Find(button).GetComponent<Button>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));

    /// <summary>Walks past the Shipwright and runs north-east toward the ship on the pad, and boards it with E.</summary>
    static void Board(Game game)
    {
        game.Do("key a 0.2", "key w 5.5", "key d 0.47", "key r", "key w 2");
        // The board prompt must show before E, which means the walk ended within boarding reach of
        // the ship.
        Assert.Equal("Press E to board ship", Game.TextAt("Prompt/Panel/Text"));
        game.Do("key e");
        // Boarding is complete when the server marks the character IsInShip and the client's
        // BoardingSystem reports ship control.
        Assert.True(game.Until(() => Server.HasComponent<IsInShip>(Game.ServerCharacter("tester")) && BoardingSystem.IsControllingShip));
    }

    /// <summary>
    /// Opens the shipyard by walking and pressing E. It checks the buy list against the ship
    /// database, the empty sell tab, and, after one purchase, the recall tab.
    /// </summary>
    [Fact]
    public void EAtTheShipwrightOpensTheShipyardListingTheDatabaseAndTheAccountsShips()
    {
        using var game = Join();
        OpenShipyard(game);
        Assert.Equal("Shipwright - Ships for sale.", Game.TextAt("ShipTrading/Panel/Title"));
        // The three columns line up row by row: each ship's name, class and price.
        Assert.Equal(new[] { "Viper", "Mule", "Pathfinder" }, Rows("Buy/List", "ShipName"));
        Assert.Equal(new[] { "Fighter", "Freighter", "Explorer" }, Rows("Buy/List", "ShipClass"));
        Assert.Equal(new[] { "5000", "8000", "12000" }, Rows("Buy/List", "PriceAmount"));

        game.Do("click ShipTrading/Panel/SellTab", "wait 0.5");
        // With no ships, the sell list shows one placeholder row that has no ShipName child, so
        // its own text is read.
        Assert.Equal(new[] { "No ships to sell" }, Rows("Sell/List", null));
        Buy(game, ClientServerBootstrap.ClientWorld, "tester", "freighter_01", 8000);
        game.Do("click ShipTrading/Panel/RecallTab", "wait 0.5");
        // The freighter_01 bought above is listed under its name, Mule.
        Assert.Equal(new[] { "Mule" }, Rows("Recall/List", "ShipName"));
    }

    /// <summary>
    /// Buys a Viper through the shipyard window with 10000 credits and a double confirm. It then
    /// checks the price taken, the database entry, the ship at the pad in all three worlds, and the
    /// sell tab.
    /// </summary>
    [Fact]
    public void BuyingTakesThePriceSpawnsTheShipAtThePadOnEveryClientAndTheSellTabListsIt()
    {
        using var game = Join(true, out var other);
        SetCredits("tester", 10000);
        OpenShipyard(game);
        // Waits for the client's copy of the credits, so the window shows the amount set on the
        // server.
        Assert.True(game.Until(() => game.Client<PlayerInventoryData>(game.LocalPlayer()).Credits == 10000));

        game.Do("click ShipTrading/Panel/Buy/List/ShipListing(Clone)/BuyButton");
        // The first buy row is the Viper. Its price of 5000 is shown with a thousands separator.
        Assert.Equal("Price: 5,000 Credits", Game.TextAt("ShipTrading/Panel/Transaction/Price"));
        // Confirm pressed twice while the window waits for the ship data buys one ship.
        game.Do("click ShipTrading/Panel/Transaction/ConfirmButton", "click ShipTrading/Panel/Transaction/ConfirmButton", "wait 1");
        // 10000 - 5000 leaves 5000, and the account stores one fighter.
        Assert.Equal("5000", Game.TextAt("ShipTrading/Panel/Credits"));
        Assert.Equal(new[] { "fighter_01" }, Owned("player_one"));
        // The server and both client worlds each hold the ship at the pad with the same ShipID.
        foreach (var em in new[] { Server, ClientServerBootstrap.ClientWorld.EntityManager, other.EntityManager })
        {
            var ship = ShipOf(em, "tester");
            Assert.NotEqual(Entity.Null, ship);
            Assert.Equal(Pad, Position(em, ship));
            Assert.Equal("fighter_01", em.GetComponentData<ShipOwner>(ship).ShipID.ToString());
        }

        game.Do("click ShipTrading/Panel/SellTab", "wait 0.5");
        Assert.Equal(new[] { "Viper" }, Rows("Sell/List", "ShipName"));
        // The sell price shown is 2500, half of the Viper's 5000.
        Assert.Equal(new[] { "2500" }, Rows("Sell/List", "PriceAmount"));
    }

    /// <summary>
    /// Sends purchase requests straight from the client, each stating a price of 1. It checks that
    /// they are refused for lack of credits, charged at the database price, and refused past four
    /// owned ships.
    /// </summary>
    [Fact]
    public void APurchaseIsRefusedWithTooFewCreditsOrFourShipsAndCostsTheDatabasePrice()
    {
        using var game = Join();
        var client = ClientServerBootstrap.ClientWorld;
        SetCredits("tester", 7999);
        // Despite the stated price of 1, 7999 credits cannot buy the 8000 freighter, so the server
        // goes by the database price.
        Send(client, new PurchaseShipRequest { ShipID = "freighter_01", Price = 1 });
        game.Do("wait 0.5");
        Assert.Equal(7999, Credits("tester"));
        Assert.Empty(Owned("player_one"));
        Assert.Empty(Ships(Server));

        SetCredits("tester", 100000);
        // Four purchases stating a price of 1 are charged 5000 + 8000 + 12000 + 5000 = 30000,
        // leaving 70000.
        foreach (var id in new[] { "fighter_01", "freighter_01", "explorer_01", "fighter_01" })
            Send(client, new PurchaseShipRequest { ShipID = id, Price = 1 });
        game.Do("wait 0.5");
        Assert.Equal(100000 - 5000 - 8000 - 12000 - 5000, Credits("tester"));
        // Sorted before comparing because storage order is not checked. Two fighters with the same
        // id are allowed.
        Assert.Equal(new[] { "explorer_01", "fighter_01", "fighter_01", "freighter_01" }, Owned("player_one").OrderBy(id => id));
        // A fifth purchase at the correct price is refused. The credits stay at 70000, and four
        // ships remain in the database and on the server.
        Send(client, new PurchaseShipRequest { ShipID = "fighter_01", Price = 5000 });
        game.Do("wait 0.5");
        Assert.Equal(70000, Credits("tester"));
        Assert.Equal(4, Owned("player_one").Length);
        Assert.Equal(4, Ships(Server).Length);
    }

    [Fact]
    public void AShipBoughtBeforeTheShipSpawnersAreLoadedSpawnsOnceTheyAre()
    {
        // The server's ship spawners are taken out before the purchase and come back after it, as
        // a subscene still loading would bring them.
        using var game = Join();
        // The spawner components are copied out before their entities are destroyed, so they can
        // be recreated later.
        var spawners = Server.CreateEntityQuery(typeof(ShipSpawnerData)).ToComponentDataArray<ShipSpawnerData>(Allocator.Temp).ToArray();
        Server.DestroyEntity(Server.CreateEntityQuery(typeof(ShipSpawnerData)));
        SetCredits("tester", 5000);
        Send(ClientServerBootstrap.ClientWorld, new PurchaseShipRequest { ShipID = "fighter_01" });
        // Credits reaching 0 shows the purchase was accepted even with no spawner present.
        Assert.True(game.Until(() => Credits("tester") == 0));
        game.Do("wait 0.5");
        // No ship entity appears while there is no spawner.
        Assert.Empty(Ships(Server));

        // Re-adding the copied components on new entities lets the ship that was bought earlier
        // appear at the pad.
        foreach (var spawner in spawners)
            Server.AddComponentData(Server.CreateEntity(), spawner);
        Assert.True(game.Until(() => ShipOf(Server, "tester") != Entity.Null));
        Assert.Equal(Pad, Position(Server, ShipOf(Server, "tester")));
    }

    /// <summary>
    /// Both players buy fighter_01. The player sells theirs through the window, and a second sell
    /// request is then sent for an id that only Bria still owns.
    /// </summary>
    [Fact]
    public void SellingPaysTheSellPriceAndRemovesTheShipButNotOneTheAccountDoesNotOwn()
    {
        using var game = Join(true, out var other);
        Buy(game, ClientServerBootstrap.ClientWorld, "tester", "fighter_01", 5000);
        Buy(game, other, "bria", "fighter_01", 5000);
        OpenShipyard(game);
        game.Do("click ShipTrading/Panel/SellTab", "wait 0.5");
        ClickRow(game, "Sell/List", "SellButton");
        // The sell price is shown with a thousands separator.
        Assert.Equal("Sell for: 2,500 Credits", Game.TextAt("ShipTrading/Panel/Transaction/Price"));
        game.Do("click ShipTrading/Panel/Transaction/ConfirmButton", "wait 1");
        Assert.Equal(2500, Credits("tester"));
        Assert.Equal("2500", Game.TextAt("ShipTrading/Panel/Credits"));
        Assert.Empty(Owned("player_one"));
        // The ship is removed both on the server and in the player's client world.
        Assert.Equal(Entity.Null, ShipOf(Server, "tester"));
        Assert.Equal(Entity.Null, ShipOf(ClientServerBootstrap.ClientWorld.EntityManager, "tester"));

        // player_one no longer owns fighter_01, so this request pays nothing and leaves Bria's
        // ship of the same id in place.
        Send(ClientServerBootstrap.ClientWorld, new SellShipRequest { ShipID = "fighter_01" });
        game.Do("wait 0.5");
        Assert.Equal(2500, Credits("tester"));
        Assert.NotEqual(Entity.Null, ShipOf(Server, "bria"));
        Assert.Equal(new[] { "fighter_01" }, Owned("player_two"));
    }

    [Fact]
    public void TheShipDataAnswerListsExactlyTheAccountsShips()
    {
        using var game = Join(true, out var other);
        var client = ClientServerBootstrap.ClientWorld;
        Buy(game, client, "tester", "fighter_01", 5000);
        Buy(game, client, "tester", "freighter_01", 8000);
        Buy(game, other, "bria", "explorer_01", 12000);

        // Finds Bria's character entity as the player's client world sees it, through its
        // CharacterSelectionData and GhostOwner.
        var bria = client.EntityManager.CreateEntityQuery(typeof(CharacterSelectionData), typeof(GhostOwner)).ToEntityArray(Allocator.Temp).ToArray()
            .First(e => client.EntityManager.GetComponentData<CharacterSelectionData>(e).CharacterName.ToString() == "bria");
        // The player's request names Bria's entity, yet the answer lists player_one's two ships,
        // so the answer follows the sender's account. Bria's own request names no entity.
        Send(client, new RequestShipDataRpc { PlayerEntity = bria });
        Send(other, new RequestShipDataRpc());
        var mine = client.GetExistingSystemManaged<ShipClientSystem>();
        var theirs = other.GetExistingSystemManaged<ShipClientSystem>();
        // Waits until both client systems have received an answer.
        Assert.True(game.Until(() => mine.HasData() && theirs.HasData()));
        Assert.Equal(new[] { "fighter_01", "freighter_01" }, mine.GetShipIDs());
        Assert.Equal(new[] { "explorer_01" }, theirs.GetShipIDs());
    }

    /// <summary>
    /// Recalls a ship that was moved away and checks that the same entity comes back to the pad.
    /// After a restart, it checks that the database still lists the ship, that no ship entity
    /// exists, and that a recall spawns one at the pad.
    /// </summary>
    [Fact]
    public void RecallBringsTheShipBackToThePadAndSpawnsItThereWhenItIsNotOut()
    {
        string dataPath;
        using (var game = Join())
        {
            dataPath = game.DataPath;
            Buy(game, ClientServerBootstrap.ClientWorld, "tester", "fighter_01", 5000);
            var ship = ShipOf(Server, "tester");
            // Moves the ship off the pad on the server, so the recall has somewhere to bring it
            // back from.
            Server.SetComponentData(ship, LocalTransform.FromPosition(new float3(300f, -650f, 400f)));
            OpenShipyard(game);
            game.Do("click ShipTrading/Panel/RecallTab", "wait 0.5");
            Assert.Equal(new[] { "Viper" }, Rows("Recall/List", "ShipName"));
            ClickRow(game, "Recall/List", "RecallButton");
            Assert.Equal("🚀 Ship recalled!", Game.TextAt("Prompt/Panel/Text"));
            // Recalling shows the recalled prompt and closes the shipyard window.
            Assert.False(Scene.Find("ShipTrading/Panel").activeSelf);
            // The same entity is moved back to the pad rather than a new one being spawned.
            Assert.True(game.Until(() => Position(Server, ship).Equals(Pad)));
        }

        // After a restart the account still owns the ship, but it is not out until recalled.
        using var again = new Game("", dataPath);
        again.Login("player_one", "pilot123");
        // Waits until the local player exists in the new game before reading server state.
        Assert.True(again.Until(() => again.LocalPlayer() != Entity.Null));
        Assert.Equal(new[] { "fighter_01" }, Owned("player_one"));
        // The account lists the ship, but no ship entity exists until it is recalled.
        Assert.Empty(Ships(Server));
        Send(ClientServerBootstrap.ClientWorld, new RecallShipRequest { ShipID = "fighter_01" });
        Assert.True(again.Until(() => ShipOf(Server, "tester") != Entity.Null));
        Assert.Equal(Pad, Position(Server, ShipOf(Server, "tester")));
    }

    /// <summary>
    /// Builds a scene where Bria's visual comes first and her ship is nearer the route in. The
    /// player then boards, flies, switches control with Tab and leaves with F, and the fact checks
    /// that all of this acts on the local player and ship only.
    /// </summary>
    [Fact]
    public void NearTheShipEBoardsItWAndTheSteeringKeysFlyItCarryingThePlayerAndTabSwitchesControl()
    {
        // Bria's visual, also tagged "Player", comes first in the scene (the local one is made again),
        // and her ship stands nearer the way in than the player's own: the controls and the boarding
        // must still be the local player's.
        using var game = Join(true, out var other);
        Buy(game, ClientServerBootstrap.ClientWorld, "tester", "fighter_01", 5000);
        Buy(game, other, "bria", "explorer_01", 12000);
        Server.SetComponentData(ShipOf(Server, "bria"), LocalTransform.FromPosition(new float3(386f, -700f, 324f)));
        var ship = ShipOf(Server, "tester");
        var player = Game.ServerCharacter("tester");
        var first = game.Visual();
        // The local visual is destroyed and PlayerVisualSpawned is removed from the local player,
        // so the client builds the visual again after Bria's.
        Object.Destroy(first.gameObject);
        ClientServerBootstrap.ClientWorld.EntityManager.RemoveComponent<PlayerVisualSpawned>(game.LocalPlayer());
        game.Do("wait 1");
        var visual = game.Visual();
        // The first EntityPositionFollower tagged Player by instance id must now be Bria's,
        // distinct from the rebuilt local visual.
        var otherVisual = Object.FindObjectsByType<EntityPositionFollower>(FindObjectsSortMode.InstanceID).First(f => f.CompareTag("Player"));
        Assert.NotEqual(visual, otherVisual);

        Board(game);
        // Boarding seats the player within 0.2 m of a point 2 m along x and 1 m up from the pad.
        Assert.True(math.distance(Position(Server, player), Pad + new float3(2f, 1f, 0f)) < 0.2f, $"player at {Position(Server, player)}");
        Assert.True(CameraController.IsControllingShip);
        // Footsteps are turned off only on the local visual, not on Bria's.
        Assert.False(visual.GetComponent<FootstepController>().enabled);
        Assert.True(otherVisual.GetComponent<FootstepController>().enabled);

        // After w, d and shift are held, the checks below expect the ship more than 10 m along +z,
        // more than 1 m up and turned toward +x.
        game.Do("key w 2", "key d 1", "key shift 1");
        float3 flown = Position(Server, ship);
        Assert.True(flown.z > Pad.z + 10f, $"ship at {flown}");
        Assert.True(flown.y > Pad.y + 1f, $"ship at {flown}");
        Assert.True(math.forward(Server.GetComponentData<LocalTransform>(ship).Rotation).x > 0.1f);
        // The player stays within 3 m of the ship horizontally, so the ship carries the player
        // along.
        Assert.True(Across(Position(Server, player), flown) < 3f, $"player at {Position(Server, player)}, ship at {flown}");
        Assert.True(game.Until(() => Camera.main.transform.position.z > Pad.z, 1f));

        // Tab toggles between ship and character control, and F ends it.
        game.Do("key tab");
        Assert.False(BoardingSystem.IsControllingShip);
        game.Do("key tab");
        Assert.True(BoardingSystem.IsControllingShip);
        game.Do("key f");
        Assert.True(game.Until(() => !BoardingSystem.IsControllingShip));
    }

    /// <summary>
    /// Boards, flies a little, presses F, and checks that the player is put at the ship's seat with
    /// footsteps back on. It then checks that walking moves only the player and no longer the ship.
    /// </summary>
    [Fact]
    public void FLeavesTheShipAtItsSeatAndThePlayerWalksAgain()
    {
        using var game = Join();
        Buy(game, ClientServerBootstrap.ClientWorld, "tester", "fighter_01", 5000);
        var ship = ShipOf(Server, "tester");
        var player = Game.ServerCharacter("tester");
        Board(game);
        // The ship has moved before F is pressed, so the seat check below uses a position other
        // than the pad.
        game.Do("key w 1", "wait 2");

        game.Do("key f");
        Assert.True(game.Until(() => !Server.HasComponent<IsInShip>(player) && !BoardingSystem.IsControllingShip));
        Assert.False(CameraController.IsControllingShip);
        // The seat is 2 m along +x from the ship. The player must land within 0.5 m of it
        // horizontally.
        float3 seat = Position(Server, ship) + new float3(2f, 0f, 0f);
        Assert.True(Across(Position(Server, player), seat) < 0.5f, $"player at {Position(Server, player)}, seat {seat}");
        Assert.True(game.Visual().GetComponent<FootstepController>().enabled);

        float3 before = Position(Server, player), shipBefore = Position(Server, ship);
        game.Do("key w 1");
        // One second of w moves the player more than 3 m along +z, while the ship stays within
        // 0.05 m.
        Assert.True(Position(Server, player).z > before.z + 3f, $"player at {Position(Server, player)}");
        Assert.True(math.distance(shipBefore, Position(Server, ship)) < 0.05f, $"ship from {shipBefore} to {Position(Server, ship)}");
    }

    [Fact]
    public void ShipInputMovesOnlyTheSendersShip()
    {
        using var game = Join(true, out var other);
        Buy(game, ClientServerBootstrap.ClientWorld, "tester", "fighter_01", 5000);
        Buy(game, other, "bria", "fighter_01", 5000);
        var mine = ShipOf(Server, "tester");
        var theirs = ShipOf(Server, "bria");

        // Thirty full-throttle inputs from Bria's client, 0.05 s apart, naming fighter_01, an id
        // that both accounts own.
        for (int i = 0; i < 30; i++)
        {
            Send(other, new ShipInputRpc { ShipID = "fighter_01", Throttle = 1f });
            game.Do("wait 0.05");
        }
        Assert.True(Position(Server, theirs).z > Pad.z + 1f, $"Bria's ship at {Position(Server, theirs)}");
        // The player's ship stays exactly at the pad with a throttle of 0, so the input reached
        // only the sender's ship.
        Assert.Equal(Pad, Position(Server, mine));
        Assert.Equal(0f, Server.GetComponentData<ShipInput>(mine).Throttle);
    }
}
