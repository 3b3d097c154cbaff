/*
 * Player-side data types: a blob layout holding an array of player snapshots, a spawn position and
 * rotation component, and a component pointing at two quest ID blobs, one for active and one for
 * completed quests.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;

public struct PlayersDatabase {
    public BlobArray<PlayerDataSnapshot> AllPlayers; // Массив всех игроков
}

public struct PlayerSpawnData : IComponentData {
    public float3 SpawnPosition; // Позиция в космосе
    public quaternion SpawnRotation; // Поворот
}

public struct PlayerQuestIndex : IComponentData
{
    public BlobAssetReference<QuestIndexBlob> ActiveQuestIndex;
    public BlobAssetReference<QuestIndexBlob> CompletedQuestIndex;
}
