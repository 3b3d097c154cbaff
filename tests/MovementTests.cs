/*
 * Tests movement, turning, running, jumping and targeting. Input goes through typed key and mouse
 * lines, and results are read from the server character, the client's replicated animation state
 * and the visual that follows it. Turn checks convert the rotation's forward vector into a yaw
 * with atan2(x, z), so 0 is +z and positive angles are to the right.
 */
using System.Linq;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;
using Xunit;

public class MovementTests
{
    [Fact]
    public void HeldKeysWalkTheCharacterOnTheServerTheVisualFollowsAndAJumpLands()
    {
        using var game = new Game();
        game.JoinAs("player_one", "pilot123", "Aria");
        var server = Game.ServerCharacter("aria");
        // The start position is taken only once the character is grounded, so a fall after
        // spawning is not counted as walking.
        Assert.True(game.Until(() => Game.Server<GroundedCache>(server).IsGrounded));
        float3 start = Game.Server<LocalTransform>(server).Position;

        game.Do("key w 1", "wait 0.3");
        float3 walked = Game.Server<LocalTransform>(server).Position;
        // One second of W plus a 0.3 s settle should cover 1.2 to 2.2 m along +z, at the same
        // height to two decimals.
        Assert.InRange(walked.z - start.z, 1.2f, 2.2f);
        Assert.Equal(start.y, walked.y, 2);
        var player = game.LocalPlayer();
        var visual = game.Visual();
        // The visual must sit within 5 cm of the server position.
        Assert.True(Vector3.Distance(visual.transform.position, walked) < 0.05f);

        game.Do("key space");
        // Within 1 s the character rises more than 0.5 m, and the client's animation state marks
        // the jump.
        Assert.True(game.Until(() => Game.Server<LocalTransform>(server).Position.y > start.y + 0.5f, 1f));
        Assert.Equal(1, game.Client<PlayerAnimationState>(player).IsJumping);
        // Landing means grounded again and back within 1 cm of the start height.
        Assert.True(game.Until(() => Game.Server<GroundedCache>(server).IsGrounded && Game.Server<LocalTransform>(server).Position.y < start.y + 0.01f, 3f));
        Assert.True(game.Until(() => game.Client<PlayerAnimationState>(player).IsGrounded == 1 && game.Client<PlayerAnimationState>(player).IsJumping == 0, 2f));

        // The footsteps fade out and stop while the character stands, and play again when it walks on.
        var footsteps = visual.GetComponent<AudioSource>();
        // Standing still, the footsteps stop within 5 s, and half a second of walking starts them
        // again.
        Assert.True(game.Until(() => !footsteps.isPlaying, 5f));
        game.Do("key w 0.5");
        Assert.True(footsteps.isPlaying);
    }

    [Fact]
    public void TurningAndRunningFollowTheStats()
    {
        using var game = new Game();
        game.JoinAs("player_one", "pilot123", "Aria");
        var server = Game.ServerCharacter("aria");
        var animator = game.Visual().GetComponent<Animator>();

        // 0.5 s at 150 degrees a second is 75°, inside the 60 to 90 range the next check allows.
        game.Do("key d 0.5");
        float3 facing = math.forward(Game.Server<LocalTransform>(server).Rotation);
        float yaw = math.degrees(math.atan2(facing.x, facing.z));
        Assert.InRange(yaw, 60f, 90f); // 150 degrees a second, to the right

        game.Do("key w 1");
        Assert.Equal(PlayerStats.Default.MoveSpeed, game.Client<PlayerAnimationState>(game.LocalPlayer()).Speed, 2);
        Assert.False(animator.GetBool("IsRunning"));
        // R switches to running. The animator flag can trail the state by a frame or more, hence
        // the Until.
        game.Do("key r", "key w 1");
        Assert.Equal(PlayerStats.Default.RunSpeed, game.Client<PlayerAnimationState>(game.LocalPlayer()).Speed, 2);
        Assert.True(game.Until(() => animator.GetBool("IsRunning"), 1f));
        Assert.Equal(PlayerStats.Default.RunSpeed, animator.GetFloat("Speed"), 2);
        game.Do("key s 1");
        // Walking backwards gives a negative speed, and the server reports no running afterwards.
        Assert.Equal(-PlayerStats.Default.BackwardSpeed, game.Client<PlayerAnimationState>(game.LocalPlayer()).Speed, 2);
        Assert.Equal(0, Game.Server<PlayerStats>(server).IsRunning);

        // In a frame where the server's fixed step runs twice, an input is still applied once.
        Unity.NetCode.ClientServerBootstrap.ServerWorld.GetExistingSystemManaged<Unity.Entities.FixedStepSimulationSystemGroup>().Timestep = GameHost.FrameTime / 2;
        facing = math.forward(Game.Server<LocalTransform>(server).Rotation);
        Game.Send(Unity.NetCode.ClientServerBootstrap.ClientWorld, new PlayerInputRpc { Horizontal = 1 });
        game.Do("wait 0.1");
        float3 turned = math.forward(Game.Server<LocalTransform>(server).Rotation);
        // 150 degrees a second × 1/120 s = 1.25°; an input applied in both steps would turn 2.5°.
        Assert.InRange(math.degrees(math.atan2(turned.x, turned.z) - math.atan2(facing.x, facing.z)), 1f, 1.5f); // 150 degrees a second, for one 1/120 s step
    }

    [Fact]
    public void ClickingAnotherCharacterShowsItAsTheTargetAndEscapeHidesIt()
    {
        using var game = new Game();
        game.JoinAs("player_one", "pilot123", "Aria");
        game.OtherPlayer("player_two", "miner123", "Bria");
        var other = Unity.Entities.Entity.Null;
        // Waits until the second character has been replicated into the first client world.
        Assert.True(game.Until(() => (other = ClientCharacter("bria")) != Unity.Entities.Entity.Null));
        Assert.False(Scene.Find("Target/Panel").activeSelf);

        // Projects a point one metre above the other character's feet; the click lands 40 px to
        // its right.
        var screen = Camera.main.WorldToScreenPoint((Vector3)game.Client<LocalTransform>(other).Position + Vector3.up);
        game.Do(System.FormattableString.Invariant($"mouse {screen.x + 40:F0} {screen.y:F0} left"));
        Assert.True(game.Until(() => Scene.Find("Target/Panel").activeSelf, 1f));
        Assert.Equal("bria", Game.TextAt("Target/Panel/Name"));

        game.Do("key escape");
        Assert.False(Scene.Find("Target/Panel").activeSelf);
        // After Escape, a click 80 px to the right selects nothing.
        game.Do(System.FormattableString.Invariant($"mouse {screen.x + 80:F0} {screen.y:F0} left"));
        Assert.False(Scene.Find("Target/Panel").activeSelf);

        // An NPC is targeted the same way.
        var em = Unity.NetCode.ClientServerBootstrap.ClientWorld.EntityManager;
        // First picks the earliest match if several NPCs share that name.
        var jack = em.CreateEntityQuery(typeof(NPCStats), typeof(LocalTransform)).ToEntityArray(Unity.Collections.Allocator.Temp).ToArray()
            .First(e => em.GetComponentData<NPCStats>(e).NPCName.ToString() == "Jack");
        screen = Camera.main.WorldToScreenPoint((Vector3)em.GetComponentData<LocalTransform>(jack).Position + Vector3.up);
        game.Do(System.FormattableString.Invariant($"mouse {screen.x:F0} {screen.y:F0} left"));
        Assert.True(game.Until(() => Scene.Find("Target/Panel").activeSelf, 1f));
        Assert.Equal("Jack", Game.TextAt("Target/Panel/Name"));
    }

    /// <summary>
    /// Looks up a character in the client world the same way Game.ServerCharacter does on the
    /// server, returning Entity.Null until it has replicated.
    /// </summary>
    static Unity.Entities.Entity ClientCharacter(string name)
    {
        var em = Unity.NetCode.ClientServerBootstrap.ClientWorld.EntityManager;
        foreach (var e in em.CreateEntityQuery(typeof(CharacterSelectionData), typeof(LocalTransform)).ToEntityArray(Unity.Collections.Allocator.Temp))
            if (em.GetComponentData<CharacterSelectionData>(e).CharacterName.ToString() == name) return e;
        return Unity.Entities.Entity.Null;
    }
}
