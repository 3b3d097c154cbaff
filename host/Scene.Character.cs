// The scene, character part: the spawner with the player ghost prefab (subscene), the character
// screen with its preview, the player HUD, the visual spawner and the options panel.
using System.Collections.Generic;
using TMPro;
using Unity.NetCode;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary>
    /// The spawn point's y equals Ground (-700), so the spawner stands on the flat terrain's
    /// surface.
    /// </summary>
    public static readonly Vector3 SpawnPoint = new Vector3(380f, -700f, 300f);
    /// <summary>
    /// The character prefabs are cached so that Characters() returns one array. The character
    /// screen and the visual spawner then share the same prefab objects.
    /// </summary>
    static GameObject[] s_Characters;

    static void SubsceneCharacter(List<GameObject> subscene)
    {
        // The player ghost prefab carries the authoring components for health, inventory, level,
        // visual data, character selection and animation state.
        var ghost = EngineLoop.CreatePrefab("PlayerGhost");
        ghost.AddComponent<GhostAuthoringComponent>();
        ghost.AddComponent<PlayerHealthAuthoring>();
        ghost.AddComponent<PlayerInventoryAuthoring>();
        ghost.AddComponent<PlayerLevelAuthoring>();
        ghost.AddComponent<PlayerVisualDataAuthoring>();
        ghost.AddComponent<CharacterSelectionDataAuthoring>();
        ghost.AddComponent<PlayerAnimationStateAuthoring>();

        // The spawner is an authoring object in the subscene at SpawnPoint. Its own transform
        // serves as the spawn point below.
        var spawner = Authoring(subscene, "NetworkSpawner", SpawnPoint).AddComponent<NetworkSpawner>();
        spawner.ghostPrefab = ghost;
        spawner.spawnPoint = spawner.transform;
    }

    /// <summary>The character prefabs: blank placeholders, each also the visual of that name.</summary>
    static GameObject[] Characters() => s_Characters ??= new[] { CharacterPrefab("Knight"), CharacterPrefab("Ranger") };

    static GameObject CharacterPrefab(string name)
    {
        var prefab = EngineLoop.CreatePrefab(name);
        prefab.tag = "Player";
        // Each character prefab carries the "Player" tag and layer.
        prefab.layer = LayerMask.NameToLayer("Player");
        // This adds the animator, PlayerAnimation, audio source and footstep clips, so each prefab
        // can also serve as the in-world visual of its name.
        VisualMovementParts(prefab);
        return prefab;
    }

    static void BuildCharacter()
    {
        // Find expects the Character and Player canvases that BuildLogin creates, so those must
        // exist before this runs.
        var canvas = Find("Character");
        var ui = canvas.AddComponent<CharSelectionUI>();
        // Fields passed to Set are named by string, while public fields are assigned directly.
        Set(ui, "characterNameText", Text("Character/CharacterName"));
        Set(ui, "playerNameInput", Input("Character/PlayerName", false, 20));
        Set(ui, "prevButton", Button("Character/PrevButton", "<"));
        Set(ui, "nextButton", Button("Character/NextButton", ">"));
        ui.joinButton = Button("Character/JoinButton", "Join");
        ui.errorText = Text("Character/ErrorText");
        // This is the same cached array that the PlayerVisualSpawnSystem receives below.
        Set(ui, "characterPrefabs", Characters());
        Set(ui, "charCanvas", canvas);
        Set(ui, "playerCanvas", Find("Player"));
        // The preview's camera and image are children under Character/Preview.
        var preview = Make("Character/Preview").AddComponent<CharacterPreview>();
        Set(preview, "previewCamera", Make("Character/Preview/Camera").AddComponent<Camera>());
        Set(preview, "previewImage", Make("Character/Preview/Image").AddComponent<RawImage>());
        ui.preview = preview;

        // The HUD sits on the Player canvas, which BuildLogin creates inactive.
        var hud = Find("Player").AddComponent<PlayerUIManager>();
        hud.playerUIPanel = Make("Player/Panel");
        hud.playerNameText = Text("Player/Panel/Name");
        hud.healthFill = Make("Player/Panel/HealthFill").AddComponent<Image>();
        hud.healthText = Text("Player/Panel/Health");
        hud.lvlText = Text("Player/Panel/Level");
        hud.xpFill = Make("Player/Panel/XpFill").AddComponent<Image>();

        // Visuals are spawned from the same prefabs that the character screen offers.
        Make("PlayerVisuals").AddComponent<PlayerVisualSpawnSystem>().visualPrefabs = Characters();

        var options = Make("Options").AddComponent<OptionsUI>();
        // The panel gets its own Canvas before Find looks it up for the optionsPanel field.
        Make("Options/Panel").AddComponent<Canvas>();
        Set(options, "optionsPanel", Find("Options/Panel"));
        Set(options, "logoutButton", Button("Options/Panel/LogoutButton", "Logout"));
        Set(options, "quitButton", Button("Options/Panel/QuitButton", "Quit"));
        Set(options, "deleteAccountButton", Button("Options/Panel/DeleteAccountButton", "Delete account"));
        // The delete confirmation group holds the password field and the confirm and cancel
        // buttons.
        Set(options, "deleteConfirmation", Make("Options/Panel/DeleteConfirmation"));
        Set(options, "passwordField", Input("Options/Panel/DeleteConfirmation/Password", true, 64));
        Set(options, "confirmDeleteButton", Button("Options/Panel/DeleteConfirmation/ConfirmButton", "Confirm"));
        Set(options, "cancelDeleteButton", Button("Options/Panel/DeleteConfirmation/CancelButton", "Cancel"));
    }
}
