/*
 * Places a north icon on a circle of the given radius, with the angle taken from the minimap
 * camera's yaw.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinimapNorthIndicator : MonoBehaviour
{
    public RectTransform icon;
    public Transform minimapCamera;
    public float radius = 90f;
    public float angleOffset = 90f;
    
    void Update()
    {
        if (minimapCamera == null || icon == null) return;
        
        float cameraYaw = minimapCamera.eulerAngles.y;
        
        // With yaw 0 and offset 90, the angle is 180°, so the icon sits at (0, -radius).
        Vector2 pos = new Vector2(
            Mathf.Sin((90f - cameraYaw + angleOffset) * Mathf.Deg2Rad),
            Mathf.Cos((90f - cameraYaw + angleOffset) * Mathf.Deg2Rad)
        ) * radius;
        
        icon.localPosition = pos;
    }
}
