/*
 * Tests the character screen and joining a world. A new account steps through visuals, joins with
 * a name and gets a HUD and a visual object that tracks its entity's position. A name held by
 * another account is refused whatever its case, and a returning account skips the screen and
 * spawns near where it left. The last two tests run a first Game, dispose it, then start a new
 * Game on the same data folder, so the second reads what the first saved.
 */
using System.IO;
using System.Linq;
using Unity.Transforms;
using UnityEngine;
using Xunit;

public class CharacterTests
{
    [Fact]
    public void NewCharacterJoinsWithHudAndAVisualThatFollowsIt()
    {
        using var game = new Game();
        game.Login("player_one", "pilot123");
        Assert.True(game.Until(() => Scene.Find("Character").activeSelf));
        // One click of Next moves from the first visual to "Ranger".
        game.Do("click Character/NextButton");
        Assert.Equal("Ranger", Game.TextAt("Character/CharacterName"));
        game.Join("Aria");

        // The HUD shows the name lower-cased, so "Aria" appears as "aria".
        Assert.True(game.Until(() => Scene.Find("Player").activeSelf && Game.TextAt("Player/Panel/Name") == "aria"));
        Assert.False(Scene.Find("Character").activeSelf);
        Assert.Equal("100/100", Game.TextAt("Player/Panel/Health"));
        Assert.Equal("1", Game.TextAt("Player/Panel/Level"));
        Assert.True(File.Exists(Path.Combine(game.DataPath, "Players", "player_one.dat")));

        var player = game.LocalPlayer();
        Assert.Equal("Ranger", game.Client<PlayerVisualData>(player).VisualName.ToString());
        var visual = game.Visual();
        Assert.Equal("Ranger(Clone)", visual.name);
        // Holding w for one second moves the player; the extra 0.2 s lets the visual catch up
        // before the positions are compared within 0.01.
        game.Do("key w 1", "wait 0.2");
        Assert.True(Vector3.Distance(visual.transform.position, game.Client<LocalTransform>(player).Position) < 0.01f);
        // Forward movement is along +z, so after one second the player is more than one unit past
        // the spawn point.
        Assert.True(game.Client<LocalTransform>(player).Position.z > Scene.SpawnPoint.z + 1f);
    }

    [Fact]
    public void NameHeldByAnotherAccountIsRefusedAndAnotherNameJoins()
    {
        string data;
        using (var first = new Game())
        {
            data = first.DataPath;
            first.Login("player_one", "pilot123");
            Assert.True(first.Until(() => Scene.Find("Character").activeSelf));
            first.Join("Aria");
            // Waits for the player entity so the join is complete before the first game is
            // disposed.
            Assert.True(first.Until(() => first.LocalPlayer() != Unity.Entities.Entity.Null));
        }

        using var game = new Game("", data);
        game.Login("player_two", "miner123");
        Assert.True(game.Until(() => Scene.Find("Character").activeSelf));
        // "ARIA" differs from "Aria" only in case and is still refused, so names are compared
        // without case.
        game.Join("ARIA");
        Assert.True(game.Until(() => Game.TextAt("Character/ErrorText") == "Name already taken!"));
        // After a refusal the Join button stays usable, so another name can be tried without
        // leaving the screen.
        Assert.True(Scene.Find("Character/JoinButton").GetComponent<UnityEngine.UI.Button>().interactable);

        game.Join("Bria");
        Assert.True(game.Until(() => Scene.Find("Player").activeSelf && Game.TextAt("Player/Panel/Name") == "bria"));
    }

    [Fact]
    public void ReturningAccountSkipsTheCharacterScreenAndSpawnsWhereItLeft()
    {
        string data;
        Unity.Mathematics.float3 left;
        using (var first = new Game())
        {
            data = first.DataPath;
            first.Login("player_one", "pilot123");
            Assert.True(first.Until(() => Scene.Find("Character").activeSelf));
            first.Do("click Character/NextButton");
            first.Join("Aria");
            Assert.True(first.Until(() => first.LocalPlayer() != Unity.Entities.Entity.Null));
            // Two seconds of w then 1.5 s of waiting, so the position read next is where the
            // player settled.
            first.Do("key w 2", "wait 1.5");
            left = first.Client<LocalTransform>(first.LocalPlayer()).Position;
            Assert.True(left.z > Scene.SpawnPoint.z + 2f);
        }

        using var game = new Game("", data);
        game.Login("player_one", "pilot123");
        // No Join call: the login alone brings the player into the world.
        Assert.True(game.Until(() => game.LocalPlayer() != Unity.Entities.Entity.Null));
        Assert.False(Scene.Find("Character").activeSelf);
        var player = game.LocalPlayer();
        Assert.Equal("aria", game.Client<CharacterSelectionData>(player).CharacterName.ToString());
        Assert.Equal("Ranger", game.Client<PlayerVisualData>(player).VisualName.ToString());
        // A 0.2 tolerance allows for small drift between the saved and the spawned position.
        Assert.True(Unity.Mathematics.math.distance(left, game.Client<LocalTransform>(player).Position) < 0.2f);
    }
}
