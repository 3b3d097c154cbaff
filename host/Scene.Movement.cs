// The scene, movement part: the flat terrain at y = -700 (its heightfield collider in the subscene,
// the Terrain object in the client scene for footsteps).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scene
{
    public const float Ground = -700f;
    static TerrainData s_TerrainData;

    static TerrainData FlatTerrain() => s_TerrainData ??= new TerrainData { size = new Vector3(1000f, 600f, 1000f) };

    static partial void SubsceneMovement(List<GameObject> subscene)
    {
        var terrain = Authoring(subscene, "Terrain", new Vector3(0f, Ground, 0f));
        terrain.AddComponent<Terrain>().terrainData = FlatTerrain();
        terrain.AddComponent<TerrainAuthoring>();
        terrain.AddComponent<PlantableGroundAuthoring>();
    }

    static partial void ClientMovement()
    {
        var terrain = Make("Terrain");
        terrain.transform.position = new Vector3(0f, Ground, 0f);
        terrain.AddComponent<Terrain>().terrainData = FlatTerrain();
    }
}
