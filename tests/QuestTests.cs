/*
 * Runs whole games and checks the quest features end to end. Each fact starts a game with Join and
 * then either steers the client with key and click commands or sends RPCs straight from the client
 * world. The outcome is read from the server world's Quest entities, their QuestObjective buffers
 * and the character's CompletedQuest buffer, matched by character and quest id, and also from the
 * UI text that Shown returns. Some helpers write to the server world directly, to move the
 * character or to queue experience. Server effects arrive a few updates later, so checks on them
 * poll with game.Until, and the restart fact disposes its first game before opening a second one
 * on the same data path.
 */
using System.IO;
using System.Linq;
using TMPro;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Physics;
using Unity.Transforms;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>The quest jobs: quests on join, the quest window, progress and completion, the zone grant, XP and level, saving.</summary>
public class QuestTests
{
    /// <summary>
    /// Evaluated on every access instead of cached, so it follows ClientServerBootstrap.ServerWorld
    /// when a second game replaces the first, as the restart fact does.
    /// </summary>
    static EntityManager Server => ClientServerBootstrap.ServerWorld.EntityManager;
    /// <summary>
    /// Avelorn's centre. The zone facts measure their 100 m boundary from this point and teleport
    /// to its x and z to trigger a REACH.
    /// </summary>
    static readonly float3 Avelorn = new float3(498f, -658f, 263f);

    /// <summary>The server's quest entities of that character with that id.</summary>
    static Entity[] Quests(string character, string questId) =>
        Server.CreateEntityQuery(typeof(Quest)).ToEntityArray(Allocator.Temp).ToArray().Where(e =>
            Server.GetComponentData<Quest>(e).OwnerCharacterName.ToString() == character && Server.GetComponentData<Quest>(e).QuestId.ToString() == questId).ToArray();

    /// <summary>
    /// Single throws unless the character has exactly one quest with that id, so each call also
    /// checks that the quest is not duplicated. Only the first objective is read.
    /// </summary>
    static QuestObjective Objective(string character, string questId) => Server.GetBuffer<QuestObjective>(Quests(character, questId).Single())[0];

    /// <summary>
    /// Scans the server character's CompletedQuest buffer for the id. An empty buffer gives false.
    /// </summary>
    static bool Completed(string character, string questId)
    {
        foreach (var quest in Server.GetBuffer<CompletedQuest>(Game.ServerCharacter(character)))
            if (quest.QuestId.ToString() == questId) return true;
        return false;
    }

    /// <summary>Moves the server's character there, as the admin teleport does.</summary>
    static void Teleport(string character, float3 position)
    {
        var player = Game.ServerCharacter(character);
        // FromPosition also resets the rotation to identity and the scale to 1, so any facing the
        // character had is dropped.
        Server.SetComponentData(player, LocalTransform.FromPosition(position));
        // Zeroing the velocity stops motion from before the jump from carrying the character off
        // the target point.
        Server.SetComponentData(player, new PhysicsVelocity());
    }

    /// <summary>The next float up from a positive x.</summary>
    static float Next(float x) => System.BitConverter.Int32BitsToSingle(System.BitConverter.SingleToInt32Bits(x) + 1);

    /// <summary>
    /// Queues experience on a fresh server entity, aimed at the character and tagged with the
    /// source QUEST. The grant lands on a later update, so callers poll with Until for its result.
    /// </summary>
    static void AddXp(string character, int amount) =>
        Server.AddComponentData(Server.CreateEntity(), new AddExperienceRequest { PlayerEntity = Game.ServerCharacter(character), Amount = amount, Source = "QUEST" });

    /// <summary>The client's accept request, as QuestAcceptClientSender sends it.</summary>
    static void Accept(string questId, string npcId)
    {
        // Sent through the client world, so the server treats it like a real client request and
        // applies its range and NPC checks to it.
        Send(ClientServerBootstrap.ClientWorld, new QuestAcceptRpc { QuestId = questId, NPCId = npcId });
    }

    /// <summary>player_one's new character "aria" at the spawn point, facing +z, with the welcome quest on the HUD.</summary>
    static Game Join()
    {
        var game = new Game();
        // If joining or the wait below fails, the catch disposes the half-started game before
        // rethrowing, so it is not left behind.
        try
        {
            game.JoinAs("player_one", "pilot123", "Aria");
            // Waits for two things: the HUD showing the welcome quest, and exactly one welcome
            // quest entity on the server. Each fact therefore starts after the join grant has
            // finished on both sides.
            Assert.True(game.Until(() => Shown("Player/QuestHUD/Panel/Name") == "A New Horizon" && Quests("aria", "welcome_to_havenreach").Length == 1));
            return game;
        }
        catch { game.Dispose(); throw; }
    }

    /// <summary>From the spawn point: turns right, walks up to Jack, 6 m away, and presses E.</summary>
    static void OpenJacksWindow(Game game)
    {
        game.Do("key d 0.6", "key w 2.5", "key e");
        Assert.True(game.Until(() => Shown("Player/QuestWindow/Panel/Title") == "A Message for Father"));
    }

    /// <summary>From Jack: turns left and walks up to his father, 10 m ahead, and presses E.</summary>
    static void TalkToJacksFather(Game game) => game.Do("key a 0.6", "key w 5", "key e");

    /// <summary>
    /// Checks the welcome quest in four places: the server objective's event type and target, the
    /// .quest save file under the data path, the quest log's list and details, and its tracked
    /// marker.
    /// </summary>
    [Fact]
    public void NewCharacterHasTheWelcomeQuestOnTheHudAndInTheLog()
    {
        using var game = Join();
        Assert.Equal("Reach Avelorn (0/1)", Shown("Player/QuestHUD/Panel/Objective"));
        var objective = Objective("aria", "welcome_to_havenreach");
        Assert.Equal(("REACH", "avelorn"), (objective.EventType.ToString(), objective.TargetId.ToString()));
        // The save file can appear later than the quest, so it is polled for before it is read.
        Assert.True(game.Until(() => File.Exists(Path.Combine(game.DataPath, "Quests", "aria.quest"))));
        Assert.Contains("welcome_to_havenreach", File.ReadAllText(Path.Combine(game.DataPath, "Quests", "aria.quest")));

        Assert.Null(Shown("Player/QuestLog/Panel/Details/Name"));
        game.Do("key l");
        var entry = Scene.Find("Player/QuestLog/Panel/List/QuestEntry(Clone)");
        Assert.Equal("A New Horizon", entry.GetComponentInChildren<TMP_Text>().text);
        game.Do("click Player/QuestLog/Panel/List/QuestEntry(Clone)");
        Assert.Equal("Welcome to Havenreach. Find your way to Avelorn.", Shown("Player/QuestLog/Panel/Details/Description"));
        // The log writes each objective as a circle mark, the name and current/required, here 0/1.
        // The HUD uses the "(0/1)" form instead.
        Assert.Equal("○ Reach Avelorn: 0/1\n", Shown("Player/QuestLog/Panel/Details/Objectives"));
        Assert.Equal("Rewards:\n25 XP\n2 Credits", Shown("Player/QuestLog/Panel/Details/Rewards"));
        Assert.True(entry.transform.Find("Tracked").gameObject.activeSelf);
        // L toggles the log, so a second press hides the panel again.
        game.Do("key l");
        Assert.False(Scene.Find("Player/QuestLog/Panel").activeSelf);
    }

    /// <summary>
    /// Opens Jack's window from the spawn point three times: first to decline, then to escape, then
    /// to accept. With the quest active it opens the window a fourth time, where only Abandon is
    /// offered.
    /// </summary>
    [Fact]
    public void JacksWindowOffersHisQuestAndAcceptDeclineAbandonAndEscape()
    {
        using var game = Join();
        OpenJacksWindow(game);
        Assert.Equal("Jack", Shown("Player/QuestWindow/Panel/NpcName"));
        Assert.Equal("• Deliver Jack's message to his father\n", Shown("Player/QuestWindow/Panel/Objectives"));
        Assert.Equal("XP: 20\nCredits: 5", Shown("Player/QuestWindow/Panel/Rewards"));
        Assert.False(Scene.Find("Player/QuestWindow/Panel/AbandonButton").activeSelf);
        game.Do("click Player/QuestWindow/Panel/DeclineButton");
        Assert.False(Scene.Find("Player/QuestWindow/Panel").activeSelf);
        // E opens the window again after Decline. The opening is waited for because it follows the
        // interaction's handling.
        game.Do("key e");
        Assert.True(game.Until(() => Scene.Find("Player/QuestWindow/Panel").activeSelf));
        game.Do("key escape");
        Assert.False(Scene.Find("Player/QuestWindow/Panel").activeSelf);
        // Neither Decline nor Escape created a quest entity on the server.
        Assert.Empty(Quests("aria", "a_message_for_father"));

        game.Do("key e");
        Assert.True(game.Until(() => Scene.Find("Player/QuestWindow/Panel/AcceptButton").activeInHierarchy));
        game.Do("click Player/QuestWindow/Panel/AcceptButton");
        Assert.True(game.Until(() => !Scene.Find("Player/QuestWindow/Panel").activeSelf));
        Assert.Equal(QuestState.Active, Server.GetComponentData<Quest>(Quests("aria", "a_message_for_father").Single()).State);

        // In the log, and on the HUD once its entry is clicked.
        game.Do("key l");
        // Passing false leaves out inactive entries. The list keeps the order in which the quests
        // were taken, so the welcome quest comes first.
        var entries = Scene.Find("Player/QuestLog/Panel/List").GetComponentsInChildren<QuestEntryUI>(false);
        Assert.Equal(new[] { "welcome_to_havenreach", "a_message_for_father" }, entries.Select(e => e.GetQuestId()));
        // Clicks the second entry's button directly. That makes Jack's quest the one the HUD shows
        // and the one the details panel describes.
        entries[1].clickButton.onClick.Invoke();
        Assert.True(game.Until(() => Shown("Player/QuestHUD/Panel/Name") == "A Message for Father"));
        Assert.Equal("Deliver Jack's message to his father (0/1)", Shown("Player/QuestHUD/Panel/Objective"));
        Assert.Equal("A Message for Father", Shown("Player/QuestLog/Panel/Details/Name"));

        // With the quest active, Jack's window offers Abandon, which only closes it.
        game.Do("key e");
        Assert.True(game.Until(() => Scene.Find("Player/QuestWindow/Panel/AbandonButton").activeInHierarchy));
        Assert.False(Scene.Find("Player/QuestWindow/Panel/AcceptButton").activeSelf);
        game.Do("click Player/QuestWindow/Panel/AbandonButton");
        Assert.False(Scene.Find("Player/QuestWindow/Panel").activeSelf);
        // The quest entity is still there after Abandon.
        Assert.Single(Quests("aria", "a_message_for_father"));
    }

    /// <summary>
    /// Sends accept requests straight from the client: one from the spawn point, then three from
    /// beside Jack pairing a quest with an NPC that does not give it or is not in reach. After
    /// checking that nothing was granted, it sends the valid pairing.
    /// </summary>
    [Fact]
    public void AcceptIsRefusedOutOfRangeAndAtTheWrongNpc()
    {
        using var game = Join();
        Accept("a_message_for_father", "npc_jack");   // 6 m from Jack: out of range
        // This walk ends at Jack, so the next three requests are refused only because of the NPC
        // they name.
        game.Do("key d 0.6", "key w 2.5");
        Accept("a_message_for_father", "npc_jack_father");
        Accept("talk_to_reeya", "npc_jack");
        Accept("talk_to_reeya", "npc_reeya");
        // Until with a 2 s limit is expected to time out. False means none of the four refused
        // requests created a quest in that time.
        Assert.False(game.Until(() => Quests("aria", "a_message_for_father").Length + Quests("aria", "talk_to_reeya").Length > 0, 2f));

        Accept("a_message_for_father", "npc_jack");
        Assert.True(game.Until(() => Quests("aria", "a_message_for_father").Length == 1));
        // The valid request does not let the refused Reeya quest through.
        Assert.Empty(Quests("aria", "talk_to_reeya"));
    }

    /// <summary>
    /// Completes Jack's quest with a TALK at his father and the welcome quest with a REACH at
    /// Avelorn. Along the way it checks the reward sync, the XP, credits and log totals, and what
    /// the client UI shows after each completion.
    /// </summary>
    [Fact]
    public void TalkAndReachObjectivesCompleteTheirQuestsAndPayTheRewards()
    {
        using var game = Join();
        OpenJacksWindow(game);
        game.Do("click Player/QuestWindow/Panel/AcceptButton");
        Assert.True(game.Until(() => Quests("aria", "a_message_for_father").Length == 1));

        // E at Jack again is a TALK event for npc_jack, and a talk with his father sent from here, 10 m
        // away, counts for nothing: neither quest moves.
        Send(ClientServerBootstrap.ClientWorld, new QuestEventRpc { EventType = "TALK", TargetId = "npc_jack_father", Amount = 1 });
        // The half-second wait lets the server handle both the sent event and the E at Jack before
        // the amounts are read.
        game.Do("key e", "wait 0.5");
        Assert.Equal(0, Objective("aria", "a_message_for_father").CurrentAmount);
        Assert.Equal(0, Objective("aria", "welcome_to_havenreach").CurrentAmount);

        // The client's sync system is held back to read the completion's sync: it carries the rewards.
        var sync = ClientServerBootstrap.ClientWorld.GetExistingSystemManaged<QuestClientSyncSystem>();
        // While the system is off, QuestSyncRpc entities stay in the client world where the query
        // below can read them.
        sync.Enabled = false;
        TalkToJacksFather(game);
        var client = ClientServerBootstrap.ClientWorld.EntityManager;
        QuestSyncRpc[] synced = null;
        // synced is assigned inside the predicate, so the array that was first found non-empty is
        // the one checked next.
        Assert.True(game.Until(() => (synced = client.CreateEntityQuery(typeof(QuestSyncRpc)).ToComponentDataArray<QuestSyncRpc>(Allocator.Temp).ToArray()).Length > 0));
        // The completion sync names the removed quest and carries 20 XP and 5 credits, the same
        // rewards Jack's window listed.
        Assert.Equal(("a_message_for_father", 20, 5), (synced[0].RemovedQuestId.ToString(), synced[0].RewardXP, synced[0].RewardCredits));
        sync.Enabled = true;
        // Re-enabling the system lets the client apply the sync. The server's completion and XP
        // are then polled for.
        Assert.True(game.Until(() => Completed("aria", "a_message_for_father") && Game.Server<PlayerExperience>(Game.ServerCharacter("aria")).TotalXP == 20));
        var player = Game.ServerCharacter("aria");
        Assert.Empty(Quests("aria", "a_message_for_father"));
        Assert.Equal(5, Game.Server<PlayerInventoryData>(player).Credits);
        var log = Game.Server<QuestLog>(player);
        // The quest log counts this one completion and the 20 XP it paid.
        Assert.Equal((1, 20), (log.CompletedQuestCount, log.TotalXPFromQuests));
        // The E at the father left his window open, showing his description.
        Assert.Equal("Hi how you doing!", Shown("Player/QuestWindow/Panel/Description"));
        // The client buffer no longer holds the completed quest, and the HUD falls back to the
        // welcome quest.
        Assert.Null(QuestClientBuffer.Instance.GetQuest("aria", "a_message_for_father"));
        Assert.Equal("A New Horizon", Shown("Player/QuestHUD/Panel/Name"));

        // Back to the spawn point's east side, then about 35 m east into Avelorn.
        Teleport("aria", new float3(380f, -699.8f, 300f));
        game.Do("key d 0.6", "key r", "key w 7");
        // The welcome quest adds 25 XP to the 20 from Jack, making 45. Its 2 credits bring the 5
        // to the 7 checked below.
        Assert.True(game.Until(() => Completed("aria", "welcome_to_havenreach") && Game.Server<PlayerExperience>(Game.ServerCharacter("aria")).TotalXP == 45));
        Assert.Equal(7, Game.Server<PlayerInventoryData>(player).Credits);
        // With no quest left, the HUD panel hides and the client buffer is empty for aria.
        Assert.True(game.Until(() => !Scene.Find("Player/QuestHUD/Panel").activeSelf));
        Assert.Empty(QuestClientBuffer.Instance.GetAllQuestsForPlayer("aria"));
    }

    /// <summary>
    /// Raises the welcome objective to three REACH events. It then finds, by floating-point search,
    /// a point at exactly 100 m from Avelorn, checks that one float step beyond it does not count
    /// and that the point itself does, and counts later visits made by leaving and re-entering.
    /// </summary>
    [Fact]
    public void AnObjectiveCanNeedSeveralEventsAndAZoneEdgeCountsAsInside()
    {
        using var game = Join();
        var welcome = Quests("aria", "welcome_to_havenreach").Single();
        var objectives = Server.GetBuffer<QuestObjective>(welcome);
        // The buffer element is edited in place on the server. The with expression copies the
        // struct with only RequiredAmount changed, from 1 to 3.
        objectives[0] = objectives[0] with { RequiredAmount = 3 };

        // The point at exactly 100 m from Avelorn's centre, at the player's height, and the next one out.
        float y = Game.Server<LocalTransform>(Game.ServerCharacter("aria")).Position.y;
        // edge stays default, with x equal to 0, until a point is found. The loop condition relies
        // on this, since Avelorn.x plus a root is never 0.
        float3 edge = default;
        // Steps z by 0.125 from the centre. At most z values the float distance jumps from below
        // 100 to above it; the first z where some x measures exactly 100 ends the loop.
        for (float z = Avelorn.z; edge.x == 0f; z += 0.125f)
        {
            // Starts x at the exact root minus 0.001, just inside the sphere. The while below then
            // walks x up one representable float at a time with Next, stopping at the first x not
            // inside.
            float x = Avelorn.x + System.MathF.Sqrt(100f * 100f - (y - Avelorn.y) * (y - Avelorn.y) - (z - Avelorn.z) * (z - Avelorn.z)) - 0.001f;
            while (math.distance(new float3(x, y, z), Avelorn) < 100f) x = Next(x);
            // Only an exact 100 is kept. If the first x outside already measures above 100, this z
            // is skipped.
            if (math.distance(new float3(x, y, z), Avelorn) == 100f) edge = new float3(x, y, z);
        }
        // Next(edge.x) - edge.x is one float step in x, so the character stands at the first point
        // beyond the edge.
        Teleport("aria", edge + new float3(Next(edge.x) - edge.x, 0f, 0f));
        game.Do("wait 0.5");
        // Half a second just outside the zone still leaves the count at 0.
        Assert.Equal(0, Objective("aria", "welcome_to_havenreach").CurrentAmount);
        Teleport("aria", edge);
        // At exactly 100 m the visit counts, so the boundary is treated as inside.
        Assert.True(game.Until(() => Objective("aria", "welcome_to_havenreach").CurrentAmount == 1));

        // Staying inside for another half second adds nothing, so one stay counts once.
        game.Do("wait 0.5");
        Assert.Equal(1, Objective("aria", "welcome_to_havenreach").CurrentAmount);
        // Leaving to the spawn side and coming back to the centre counts a second visit.
        Teleport("aria", new float3(380f, y, 300f));
        game.Do("wait 0.2");
        Teleport("aria", new float3(Avelorn.x, y, Avelorn.z));
        Assert.True(game.Until(() => Objective("aria", "welcome_to_havenreach").CurrentAmount == 2));
        // At 2 of 3 the quest is still active.
        Assert.Equal(QuestState.Active, Game.Server<Quest>(welcome).State);
        Teleport("aria", new float3(380f, y, 300f));
        game.Do("wait 0.2");
        Teleport("aria", new float3(Avelorn.x, y, Avelorn.z));
        // The third re-entry meets RequiredAmount 3 and completes the quest.
        Assert.True(game.Until(() => Completed("aria", "welcome_to_havenreach")));
    }

    /// <summary>
    /// Walks across Avelorn into a second zone, checks that the zone grants Reeya's quest once, and
    /// completes it at Reeya. It then returns to the zone to show that a completed quest is not
    /// granted again.
    /// </summary>
    [Fact]
    public void TheZoneGrantsMeetTheTraderOnceAndReeyaCompletesIt()
    {
        using var game = Join();
        // About 90 m east-south-east, across Avelorn, into the zone at (468, -697, 272).
        game.Do("key d 0.72", "key r", "key w 15");
        // The grant shows up both as one server quest entity and as the HUD switching to Meet the
        // Trader.
        Assert.True(game.Until(() => Quests("aria", "talk_to_reeya").Length == 1 && Shown("Player/QuestHUD/Panel/Name") == "Meet the Trader"));
        Assert.Equal("Talk to Reeya the Trader (0/1)", Shown("Player/QuestHUD/Panel/Objective"));
        // After 11 more seconds in the zone there is still a single quest, so staying there does
        // not repeat the grant.
        game.Do("wait 11");
        Assert.Single(Quests("aria", "talk_to_reeya"));

        // Back to Reeya, 6 m west of the spawn point.
        game.Do("key d 1.2", "key w 16", "key e");
        Assert.True(game.Until(() => Completed("aria", "talk_to_reeya")));
        var player = Game.ServerCharacter("aria");
        // These totals include the welcome quest, completed on the walk across Avelorn (25 XP, 2
        // credits). Reeya's quest therefore paid 20 XP and 10 credits.
        Assert.True(game.Until(() => Game.Server<PlayerExperience>(player).TotalXP == 45));
        Assert.Equal(12, Game.Server<PlayerInventoryData>(player).Credits);
        Assert.Empty(Quests("aria", "talk_to_reeya"));

        // Completed: the zone does not grant it again.
        Teleport("aria", new float3(468f, Game.Server<LocalTransform>(player).Position.y, 272f));
        // The same 11 seconds in the zone now grant nothing.
        game.Do("wait 11");
        Assert.Empty(Quests("aria", "talk_to_reeya"));
    }

    /// <summary>
    /// Earns 25 XP from the welcome quest, then adds XP in steps that land on both sides of each
    /// level threshold. After each step it checks the client's level and in-level XP, the level
    /// text and the XP bar fill.
    /// </summary>
    [Fact]
    public void RewardsRaiseXpAndTheLevelAtTheThresholds()
    {
        using var game = Join();
        var xpFill = Scene.Find("Player/Panel/XpFill").GetComponent<Image>();
        // The same keys as the reach fact take the character into Avelorn, completing the welcome
        // quest for 25 XP.
        game.Do("key d 0.6", "key r", "key w 7");
        var player = Game.ServerCharacter("aria");
        // Reads the client's copy of PlayerLevel, so what is checked is the state that reached the
        // client.
        Assert.True(game.Until(() => game.Client<PlayerLevel>(game.LocalPlayer()).CurrentXP == 25));
        game.Do("wait 0.2");
        // 25 of level 1's 100 gives a fill of 0.25.
        Assert.Equal(("1", 0.25f), (Game.TextAt("Player/Panel/Level"), xpFill.fillAmount));

        // Cumulative thresholds: level 2 at 100 XP, 3 at 250, 20 at 10450, then 1000 more a level.
        foreach (var (amount, level, xp, fill) in new[] { (74, 1, 99, 0.99f), (1, 2, 0, 0f), (149, 2, 149, 149f / 150f), (1, 3, 0, 0f), (10199, 19, 999, 0.999f), (1, 20, 0, 0f), (1000, 21, 0, 0f) })
        {
            // Trace of the running total: 25+74=99 gives level 1 at 99/100; 100 gives level 2 at
            // 0; 249 gives 149 of the 150 needed for level 3; 250 gives level 3; 10449 gives level
            // 19 at 999/1000; 10450 gives level 20; 11450 gives level 21 at 0.
            AddXp("aria", amount);
            Assert.True(game.Until(() => game.Client<PlayerLevel>(game.LocalPlayer()).CurrentLevel == level && game.Client<PlayerLevel>(game.LocalPlayer()).CurrentXP == xp));
            // The short wait gives the level text and the bar time to follow the synced component.
            game.Do("wait 0.1");
            Assert.Equal(level.ToString(), Game.TextAt("Player/Panel/Level"));
            // Precision 3 rounds both values to three decimals before comparing them, so 149f/150f
            // matches.
            Assert.Equal(fill, xpFill.fillAmount, 3);
        }
        // 11450 is the 25 from the welcome quest plus every row's amount.
        Assert.Equal(11450, Game.Server<PlayerExperience>(player).TotalXP);
    }

    /// <summary>
    /// In the first game it builds state that must survive a restart: 120 total XP, Jack's quest
    /// completed, and the welcome quest half done with a raised requirement. It then logs in again
    /// on the same data path and checks that all of it was restored and that the restored quest
    /// still completes.
    /// </summary>
    [Fact]
    public void QuestsProgressLevelAndXpAreAsTheyWereAfterARestart()
    {
        string data;
        using (var game = Join())
        {
            data = game.DataPath;
            // The 100 added here plus Jack's 20 later make 120. That crosses the level 2 threshold
            // and leaves 20 XP into level 2.
            AddXp("aria", 100);
            // The welcome objective needs two visits to Avelorn here; one is made before leaving.
            var welcome = Quests("aria", "welcome_to_havenreach").Single();
            var objectives = Server.GetBuffer<QuestObjective>(welcome);
            objectives[0] = objectives[0] with { RequiredAmount = 2 };
            float y = Game.Server<LocalTransform>(Game.ServerCharacter("aria")).Position.y;
            Teleport("aria", new float3(Avelorn.x, y, Avelorn.z));
            Assert.True(game.Until(() => Objective("aria", "welcome_to_havenreach").CurrentAmount == 1));
            // Moves back near the spawn point, where the key route in OpenJacksWindow starts.
            Teleport("aria", new float3(380f, y, 300f));

            OpenJacksWindow(game);
            game.Do("click Player/QuestWindow/Panel/AcceptButton");
            Assert.True(game.Until(() => Quests("aria", "a_message_for_father").Length == 1));
            TalkToJacksFather(game);
            Assert.True(game.Until(() => Completed("aria", "a_message_for_father")));
            // Waits until the save file names the completed quest, so the second game finds it
            // written.
            Assert.True(game.Until(() => File.ReadAllText(Path.Combine(data, "Quests", "aria.quest")).Contains("a_message_for_father")));
            Assert.True(game.Until(() => Game.Server<PlayerExperience>(Game.ServerCharacter("aria")).TotalXP == 120));
        }

        // The second game reuses the first one's data path, so it loads what the first one saved,
        // and logs in to the existing character instead of creating one.
        using var again = new Game("", data);
        again.Login("player_one", "pilot123");
        Assert.True(again.Until(() => Shown("Player/QuestHUD/Panel/Name") == "A New Horizon"));
        var player = Game.ServerCharacter("aria");
        Assert.Equal((2, 20), (Game.Server<PlayerLevel>(player).CurrentLevel, Game.Server<PlayerLevel>(player).CurrentXP));
        Assert.Equal(120, Game.Server<PlayerExperience>(player).TotalXP);
        Assert.True(again.Until(() => Game.TextAt("Player/Panel/Level") == "2"));
        Assert.True(Completed("aria", "a_message_for_father"));
        Assert.Single(Quests("aria", "welcome_to_havenreach"));
        Assert.Empty(Quests("aria", "a_message_for_father"));
        var objective = Objective("aria", "welcome_to_havenreach");
        // Both the progress (1) and the edited requirement (2) came back from the save.
        Assert.Equal(("REACH", "avelorn", 1, 2), (objective.EventType.ToString(), objective.TargetId.ToString(), objective.CurrentAmount, objective.RequiredAmount));

        // Completed before the restart: Jack's quest is not granted again.
        Teleport("aria", new float3(384.5f, Game.Server<LocalTransform>(player).Position.y, 300f));
        Accept("a_message_for_father", "npc_jack");
        // No grant within 2 s, even though the request is sent from beside Jack.
        Assert.False(again.Until(() => Quests("aria", "a_message_for_father").Length > 0, 2f));

        // The restored quest still progresses and completes.
        Teleport("aria", new float3(Avelorn.x, Game.Server<LocalTransform>(player).Position.y, Avelorn.z));
        // One more visit brings the welcome quest to 2 of 2, and its 25 XP make 120 + 25 = 145.
        Assert.True(again.Until(() => Completed("aria", "welcome_to_havenreach") && Game.Server<PlayerExperience>(player).TotalXP == 145));
        Assert.True(again.Until(() => !Scene.Find("Player/QuestHUD/Panel").activeSelf));
    }
}
