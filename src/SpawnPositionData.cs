using Unity.Entities;
using Unity.Mathematics;

//Хранит позицию спавна для спавнера игрового корабля

public struct SpawnPositionData : IComponentData
{
    /// <summary>
    /// Unlike PlayerSpawnData, this carries no rotation.
    /// </summary>
    public float3 Value; // Точка, куда спавнить
}
