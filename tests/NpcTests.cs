/*
 * Tests the NPCs and forestry through the real host. Join creates a character at the spawn, facing
 * +z, and waits for all six NPC visuals. ClaimSaplings walks to the profession NPC 6 m ahead and
 * accepts its offer, which later tests need before planting. Helpers query either world by
 * component type, so each check can target the authoritative server data or the client's
 * replicated copy. Deadlines in Until come from the growth config or from fixed waits.
 */
using System.Linq;
using Forestry;
using NPCSystem;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>The NPC jobs: NPCs appear and roam, the prompt and E, saplings, the inventory window, planting and growing trees.</summary>
public class NpcTests
{
    static EntityManager Server => ClientServerBootstrap.ServerWorld.EntityManager;
    static EntityManager Client => ClientServerBootstrap.ClientWorld.EntityManager;

    /// <summary>
    /// Copies the temporary native array into a managed array, so it can be used after the query
    /// returns.
    /// </summary>
    static Entity[] All(EntityManager em, params ComponentType[] types) => em.CreateEntityQuery(types).ToEntityArray(Allocator.Temp).ToArray();
    /// <summary>
    /// Takes the first entity that has PlayerItems; the tests that use it have only one player.
    /// </summary>
    static Entity Player(EntityManager em) => All(em, typeof(PlayerItems), typeof(LocalTransform)).FirstOrDefault();
    static Entity Npc(EntityManager em, string name) =>
        All(em, typeof(NPCStats), typeof(LocalTransform)).FirstOrDefault(e => em.GetComponentData<NPCStats>(e).NPCName.ToString() == name);
    static int Saplings(EntityManager em) => em.GetComponentData<PlayerItems>(Player(em)).Saplings;
    static Entity[] Trees(EntityManager em) => All(em, typeof(TreeGrowthState), typeof(LocalTransform));

    /// <summary>A game with player_one's new character "tester" standing at the spawn point, facing +z, the NPC visuals there.</summary>
    static Game Join()
    {
        var game = new Game();
        // If setup fails, the game is disposed before rethrowing, so the host stops.
        try
        {
            game.JoinAs("player_one", "pilot123", "Tester");
            // Waits until the client has the player and all six NPC visuals have spawned.
            Assert.True(game.Until(() => Player(Client) != Entity.Null && Object.FindObjectsByType<NPCInteract>(FindObjectsSortMode.None).Length == 6));
            return game;
        }
        catch { game.Dispose(); throw; }
    }

    /// <summary>Walks up to the Forester, 6 m ahead, and says YES.</summary>
    static void ClaimSaplings(Game game)
    {
        // 2.5 s of walking covers the 6 m to the NPC, and E opens its dialog.
        game.Do("key w 2.5", "key e");
        Assert.True(game.Until(() => Shown("Interaction/Panel/Title") == "Forester"));
        game.Do("click Interaction/Panel/Button1");
        // Waits until the client sees 20 saplings.
        Assert.True(game.Until(() => Saplings(Client) == 20));
    }

    [Fact]
    public void NpcsSpawnFromTheEntriesAndTheRoamerWalksWhileTheVisualsFollow()
    {
        using var game = Join();
        var entries = new (string name, string id, NPCInteract.NPCType type, string quest)[]
        {
            ("Reeya", "npc_reeya", NPCInteract.NPCType.MineralTrader, ""),
            ("Jack", "npc_jack", NPCInteract.NPCType.QuestGiver, "a_message_for_father"),
            ("Jack's Father", "npc_jack_father", NPCInteract.NPCType.QuestGiver, ""),
            ("Forester", "npc_forester", NPCInteract.NPCType.Profession, ""),
            ("Shipwright", "npc_shipwright", NPCInteract.NPCType.ShipTrader, ""),
            ("Wanderer", "npc_wanderer", NPCInteract.NPCType.LoreTeller, ""),
        };
        // One server entity per entry, six in all.
        Assert.Equal(entries.Length, All(Server, typeof(NPCQuestData)).Length);
        foreach (var (name, id, type, quest) in entries)
        {
            var data = Server.GetComponentData<NPCQuestData>(Npc(Server, name));
            // NPCType is stored as a byte, so the enum is cast to compare.
            Assert.Equal((id, (byte)type, quest), (data.NPCId.ToString(), data.NPCType, data.QuestId.ToString()));
        }
        // Only the roaming NPC carries NPCRoamer.
        Assert.Equal(new[] { "Wanderer" }, All(Server, typeof(NPCRoamer)).Select(e => Server.GetComponentData<NPCStats>(e).NPCName.ToString()));

        var wanderer = Npc(Client, "Wanderer");
        float3 home = Client.GetComponentData<NPCData>(wanderer).SpawnPosition;
        // Waits for the roamer to start walking; half a second later it must have left its spawn
        // point.
        Assert.True(game.Until(() => Client.GetComponentData<NPCAnimationState>(wanderer).IsMoving == 1));
        game.Do("wait 0.5");
        Assert.NotEqual(home, Client.GetComponentData<LocalTransform>(wanderer).Position);
        Assert.Equal(new float3(374f, -700f, 300f), Server.GetComponentData<LocalTransform>(Npc(Server, "Reeya")).Position);

        foreach (var visual in Object.FindObjectsByType<NPCInteract>(FindObjectsSortMode.None).Select(npc => npc.GetComponent<EntityPositionFollower>()))
        {
            // The visual's name is the NPC name plus Unity's "(Clone)" suffix for instantiated
            // copies, and its position equals the entity's.
            Assert.Equal(Client.GetComponentData<NPCStats>(visual.Entity).NPCName + "(Clone)", visual.name);
            Assert.Equal((Vector3)Client.GetComponentData<LocalTransform>(visual.Entity).Position, visual.transform.position);
            // The marker sits 2.2 m above each NPC visual.
            Assert.Equal(new Vector3(0f, 2.2f, 0f), visual.transform.Find("NPCMarker(Clone)").localPosition);
        }
    }

    [Fact]
    public void TheRoamerIdlesAndWalksWithinItsRadiusOfHome()
    {
        // No player needs to join; the server spawns the NPCs on its own.
        using var game = new Game();
        Assert.True(game.Until(() => Npc(Server, "Wanderer") != Entity.Null));
        var wanderer = Npc(Server, "Wanderer");
        float radius = Server.GetComponentData<NPCRoam>(wanderer).RoamRadius;
        float3 home = Server.GetComponentData<NPCData>(wanderer).SpawnPosition;
        float farthest = 0f;
        bool walked = false, idled = false;
        // The predicate always returns false, so Until runs the full 30 s and samples once per
        // frame. Only horizontal distance from home counts.
        game.Until(() =>
        {
            float3 offset = Server.GetComponentData<LocalTransform>(wanderer).Position - home;
            farthest = math.max(farthest, math.length(new float3(offset.x, 0f, offset.z)));
            bool moving = Server.GetComponentData<NPCAnimationState>(wanderer).IsMoving == 1;
            walked |= moving;
            // Idling counts only after the roamer has walked, so the idle state at spawn does not
            // satisfy it.
            idled |= walked && !moving;
            return false;
        }, 30f);
        Assert.True(walked && idled);
        // The roamer must get at least 1 m from home but never beyond its radius, with 1 cm of
        // tolerance.
        Assert.InRange(farthest, 1f, radius + 0.01f);
    }

    [Fact]
    public void ThePromptShowsInRangeAndGoesOutOfRangeAndESendsTalk()
    {
        using var game = Join();
        // The quest issue consumes TALK; here it is left where it arrives.
        ClientServerBootstrap.ServerWorld.GetExistingSystemManaged<ServerQuestEventSystem>().Enabled = false;
        // 2.5 s forward brings the NPC into prompt range.
        game.Do("key w 2.5");
        Assert.Equal("Press E to speak with Forester", Shown("Prompt/Panel/Text"));
        // Back out of range well before the prompt's own 3.4 s are up.
        game.Do("key s 1.8");
        Assert.True(game.Until(() => Shown("Prompt/Panel/Text") == null, 0.5f));

        game.Do("key w 1.8", "key e");
        // The received RPC entity is still there because the quest system that would consume it is
        // disabled.
        Assert.True(game.Until(() => All(Server, typeof(QuestEventRpc), typeof(ReceiveRpcCommandRequest))
            .Select(e => Server.GetComponentData<QuestEventRpc>(e)).Any(t => t.EventType == "TALK" && t.TargetId == "npc_forester")));
        Assert.Equal("Forester", Shown("Interaction/Panel/Title"));
    }

    [Fact]
    public void YesAtTheForesterGivesTwentySaplingsToAPlayerWithNoneAndNoOnlyCloses()
    {
        using var game = Join();
        // A claim from the spawn, 6 m from the Forester, gives none.
        Send(ClientServerBootstrap.ClientWorld, new ClaimItemRpc { ItemType = ItemType.Saplings });
        game.Do("wait 0.5");
        Assert.Equal(0, Saplings(Server));

        ClaimSaplings(game);
        Assert.Equal(20, Saplings(Server));
        // After YES, the dialog closes.
        Assert.Null(Shown("Interaction/Panel/Title"));

        // YES again while the player still has saplings gives none.
        game.Do("key e");
        // Pressing E reopens the same offer, but a player who already holds saplings gets no more.
        Assert.True(game.Until(() => Shown("Interaction/Panel/Message") == "Would you like 20 saplings to plant?"));
        game.Do("click Interaction/Panel/Button1", "wait 0.5");
        Assert.Equal(20, Saplings(Server));

        game.Do("key e");
        Assert.True(game.Until(() => Shown("Interaction/Panel/Message") == "Would you like 20 saplings to plant?"));
        // Button2 only closes the dialog and leaves the count unchanged.
        game.Do("click Interaction/Panel/Button2", "wait 0.5");
        Assert.Null(Shown("Interaction/Panel/Title"));
        Assert.Equal(20, Saplings(Server));
    }

    [Fact]
    public void ITogglesTheInventoryWithCreditsMineralsAndSaplings()
    {
        using var game = Join();
        ClaimSaplings(game);
        // What mining and trading would leave on the character.
        Server.SetComponentData(Player(Server), new PlayerInventoryData { Credits = 50 });
        Server.SetComponentData(Player(Server), new PlayerMinerals { Iron = 7 });

        game.Do("key i");
        Assert.True(game.Until(() => Shown("Inventory/Panel/List/MineralSlot(Clone)/Amount") == "7"));
        Assert.Equal("50", Shown("Inventory/Panel/Credits"));
        Assert.Equal("Iron", Shown("Inventory/Panel/List/MineralSlot(Clone)/MineralName"));
        // The mineral slot must have an icon sprite assigned.
        Assert.NotNull(Scene.Find("Inventory/Panel/List/MineralSlot(Clone)/Icon").GetComponent<Image>().sprite);
        Assert.Equal(("Saplings", "20"), (Shown("Inventory/Panel/List/ItemSlot(Clone)/Name"), Shown("Inventory/Panel/List/ItemSlot(Clone)/Amount")));

        game.Do("key i");
        Assert.False(Scene.Find("Inventory/Panel").activeSelf);
    }

    [Fact]
    public void PPlantsATreeAheadForOneSaplingOnlyWithSaplingsAndOnPlantableGround()
    {
        using var game = Join();
        game.Do("key p");
        // With no saplings, P only shows a message.
        Assert.True(game.Until(() => Shown("Prompt/Panel/Text") == "You don't have any saplings."));

        ClaimSaplings(game);
        // Backing up 2 s keeps the planting spot away from the NPC, and the half-second wait lets
        // the position settle.
        game.Do("key s 2", "wait 0.5");
        float3 feet = Server.GetComponentData<LocalTransform>(Player(Server)).Position;
        game.Do("key p");
        Assert.True(game.Until(() => Shown("Prompt/Panel/Text") == "Sapling planted." && Trees(Client).Length == 1));
        Assert.Equal(19, Saplings(Server));
        var tree = Client.GetComponentData<LocalTransform>(Trees(Client)[0]);
        // The tree stands 2 m ahead along +z from the feet, at ground height, within 5 cm.
        Assert.True(math.distance(new float3(feet.x, Scene.Ground, feet.z + 2f), tree.Position) < 0.05f);

        // Past the terrain's far edge there is no ground to plant on.
        var edge = Server.GetComponentData<LocalTransform>(Player(Server));
        // Moving the character to z = 999.5 puts the planting spot past the terrain's far edge.
        edge.Position.z = 999.5f;
        Server.SetComponentData(Player(Server), edge);
        game.Do("key p");
        Assert.True(game.Until(() => Shown("Prompt/Panel/Text") == "You can't plant here."));
        Assert.Equal(19, Saplings(Server));
        // The refused plant leaves one tree and 19 saplings.
        Assert.Single(Trees(Server));
    }

    [Fact]
    public void ATreeGrowsOneStepEachIntervalAndTheClientScalesIt()
    {
        using var game = Join();
        ClaimSaplings(game);
        game.Do("key s 2", "key p");
        Assert.True(game.Until(() => Trees(Server).Length == 1 && Trees(Client).Length == 1));
        Entity server = Trees(Server)[0], client = Trees(Client)[0];
        var config = Server.GetComponentData<TreeGrowthConfig>(server);
        // The growth interval is the total growth time divided by the number of steps.
        Assert.Equal(Scene.TreeGrowthSeconds / Scene.TreeGrowthSteps, config.TickIntervalSeconds, 3);

        // No growth may show on the server until half a second before the first interval ends, so
        // this Until must return false.
        Assert.False(game.Until(() => Server.GetComponentData<TreeGrowthState>(server).Value > 0f, config.TickIntervalSeconds - 0.5f));
        Assert.True(game.Until(() => Client.GetComponentData<TreeGrowthState>(client).Value > 0f, 1f));
        Assert.Equal(config.StepValue, Server.GetComponentData<TreeGrowthState>(server).Value);
        // The client scale is interpolated from the minimum to the maximum scale by the growth
        // value.
        Assert.Equal(math.lerp(config.ScaleMin, config.ScaleMax, config.StepValue), Client.GetComponentData<LocalTransform>(client).Scale, 3);

        // Within the total growth time the value reaches 1, and the client scale reaches its
        // maximum.
        Assert.True(game.Until(() => Client.GetComponentData<TreeGrowthState>(client).Value == 1f, Scene.TreeGrowthSeconds));
        Assert.Equal(config.ScaleMax, Client.GetComponentData<LocalTransform>(client).Scale, 3);
    }
}
