/*
 * Registers a serialized NavMeshData with Unity's navigation system when the object wakes and
 * removes it on destroy. It logs validity and triangulation counts to confirm the mesh loaded.
 */
using UnityEngine;
using UnityEngine.AI;

public class ServerNavMeshLoader : MonoBehaviour
{
    [SerializeField]
    private NavMeshData navMeshData;

    private NavMeshDataInstance instance;

    private void Awake()
    {
        if(navMeshData == null)
        {
            Debug.LogError("[SERVER NAV] NavMeshData is NULL");
            return;
        }

        instance = NavMesh.AddNavMeshData(navMeshData);

        Debug.Log(
            $"[SERVER NAV] NavMeshData loaded | " +
            $"Valid={instance.valid}");

        NavMeshTriangulation triangulation =
            NavMesh.CalculateTriangulation();

        Debug.Log(
            $"[SERVER NAV] AFTER LOAD | " +
            $"Vertices={triangulation.vertices.Length} | " +
            $"Indices={triangulation.indices.Length}"
        );
    }

    private void OnDestroy()
    {
        // If the data was missing, instance keeps its default value and is not valid, so nothing
        // is removed.
        if(instance.valid)
            instance.Remove();
    }
}
