// The scene, movement part: the flat terrain at y = -700 (its heightfield collider in the subscene,
// the Terrain object with its ground layers in the client scene for footsteps), the main camera,
// the minimap with its north icon, the target panel, and the player visual's animator and footsteps.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    public const float Ground = -700f;
    static TerrainData s_TerrainData;

    static TerrainData FlatTerrain()
    {
        if (s_TerrainData != null) return s_TerrainData;
        s_TerrainData = new TerrainData { size = new Vector3(1000f, 600f, 1000f) };
        // Grass everywhere (the first layer paints the whole map); gravel is there to be painted.
        s_TerrainData.terrainLayers = new[] { new TerrainLayer { name = "Grass" }, new TerrainLayer { name = "Gravel" } };
        return s_TerrainData;
    }

    static partial void SubsceneMovement(List<GameObject> subscene)
    {
        var terrain = Authoring(subscene, "Terrain", new Vector3(0f, Ground, 0f));
        terrain.AddComponent<Terrain>().terrainData = FlatTerrain();
        terrain.AddComponent<TerrainAuthoring>();
        terrain.AddComponent<PlantableGroundAuthoring>();
    }

    /// <summary>What the player visual prefab carries for movement: the animator PlayerAnimation drives and the footsteps.</summary>
    static void VisualMovementParts(GameObject visual)
    {
        visual.AddComponent<Animator>();
        visual.AddComponent<PlayerAnimation>();
        visual.AddComponent<AudioSource>();
        var steps = visual.AddComponent<FootstepController>();
        foreach (var clip in new[] { "grassWalk", "grassRun", "gravelWalk", "gravelRun", "waterWalk", "waterRun", "hardFloorWalk", "hardFloorRun" })
            Set(steps, clip, AudioClip.Create(clip, 44100, 1, 44100, false));
    }

    static partial void ClientMovement()
    {
        var terrain = Make("Terrain");
        terrain.transform.position = new Vector3(0f, Ground, 0f);
        terrain.AddComponent<Terrain>().terrainData = FlatTerrain();

        var camera = Make("MainCamera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraController>();

        var minimap = Make("MinimapCamera");
        Set(minimap.AddComponent<Camera>(), "m_Orthographic", true);
        minimap.AddComponent<MinimapCameraController>();
        var north = Make("Minimap").AddComponent<MinimapNorthIndicator>();
        north.icon = Make("Minimap/North").AddComponent<RectTransform>();
        north.minimapCamera = minimap.transform;

        var target = Make("Target").AddComponent<TargetUIManager>();
        target.targetUIPanel = Make("Target/Panel");
        target.targetNameText = Text("Target/Panel/Name");
        target.targetHealthFill = Make("Target/Panel/HealthFill").AddComponent<Image>();
    }
}
