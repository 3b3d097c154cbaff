using Unity.Entities;
using Unity.NetCode;
using UnityEngine;

/// <summary>
/// Server-side system that registers player names when their ghost owned entity spawns.
/// This bridges the gap between CharacterSelectionSystem (which spawns ghost entities)
/// and ChatServerSystem (which needs to know player names for chat).
/// </summary>
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial class PlayerRegistrationSystem : SystemBase
{
    private BeginInitializationEntityCommandBufferSystem _ecbSystem;

    [UnityEngine.Scripting.PreserveAttribute]
    protected override void OnCreate()
    {
        _ecbSystem = World.GetOrCreateSystemManaged<BeginInitializationEntityCommandBufferSystem>();
    }

    [UnityEngine.Scripting.PreserveAttribute]
    protected override void OnUpdate()
    {
        // Creates ChatServerSystem if it isn't in this world yet.
        var chatSystem = World.GetOrCreateSystemManaged<ChatServerSystem>();
        // Commands play back at the start of the next frame's initialization group.
        var ecb = _ecbSystem.CreateCommandBuffer();

        // Find ghost owned entities that have character selection data
        foreach (var (ghostOwner, charData, entity) in
            SystemAPI.Query<RefRO<GhostOwner>, RefRO<CharacterSelectionData>>()
            .WithNone<PlayerRegisteredTag>()
            .WithEntityAccess())
        {
            string characterName = charData.ValueRO.CharacterName.ToString();
            // The owning connection's NetworkId keys the name.
            chatSystem.RegisterPlayer(ghostOwner.ValueRO.NetworkId, characterName);
            // The tag keeps each entity from being registered again once the buffer has played
            // back.
            ecb.AddComponent<PlayerRegisteredTag>(entity);
        }
    }
}
