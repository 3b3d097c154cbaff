/*
 * Creates the optional marker prefab as a child placed offset above the NPC, and turns it each
 * frame to face the main camera. The camera is cached once in Start, so if there is no main camera
 * then, the marker never turns.
 */
using UnityEngine;

public class NPCMarker : MonoBehaviour
{
    [Header("Marker Settings")]
    public GameObject markerPrefab;
    public Vector3 offset = new Vector3(0f, 2.2f, 0f);
    public float markerScale = 0.5f;
    public bool rotateToCamera = true;

    private GameObject markerInstance;
    private Transform mainCamera;

    void Start()
    {
        mainCamera = Camera.main?.transform;
        CreateMarker();
    }

    void CreateMarker()
    {
        if (markerPrefab == null)
        {
            Debug.LogWarning($"[NPCMarker] No marker prefab assigned on {gameObject.name}");
            return;
        }

        markerInstance = Instantiate(markerPrefab, transform);
        markerInstance.transform.localPosition = offset;
        markerInstance.transform.localScale = Vector3.one * markerScale;
    }

    void Update()
    {
        // Keep marker facing camera
        if (markerInstance != null && rotateToCamera && mainCamera != null)
        {
            markerInstance.transform.LookAt(mainCamera);
            // LookAt points the marker's forward axis at the camera. The extra 180° yaw turns that
            // axis away, so the marker's back (-Z) side faces the camera.
            markerInstance.transform.Rotate(0f, 180f, 0f);
        }
    }
}
