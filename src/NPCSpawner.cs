/*
 * Inspector data only: NPCSpawner holds a ghost prefab and a list of NPC prefab entries. Each
 * entry has spawn points (position, Y rotation, movement type, roam radius) plus roaming speed and
 * an idle time range.
 */
using UnityEngine;

[System.Serializable]
public class NPCSpawnPoint
{
    public Vector3 position;
    public float rotationY;

    [Header("Behaviour")]
    public NPCMovementType movementType;

    [Header("Roaming")]
    public float roamRadius = 10f;
}
[System.Serializable]
public class NPCSpawnEntry
{
    public GameObject prefab;
    public NPCSpawnPoint[] spawnPoints;

    [Header("Roaming")]
    public float roamRadius = 10f;
    public float moveSpeed = 2f;
    public float minIdleTime = 2f;
    public float maxIdleTime = 5f;
}
public class NPCSpawner : MonoBehaviour
{
    public GameObject npcGhostPrefab;

    public NPCSpawnEntry[] npcPrefabs;
}
