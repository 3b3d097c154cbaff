/*
 * Draws an editor gizmo marking a circular forest area: a flat ring of the given radius at the
 * object's height, plus a small wire sphere at its centre.
 */
using UnityEngine;

[ExecuteAlways]
public class ForestAreaGizmo : MonoBehaviour
{
    [Min(1f)]
    public float radius = 20f;

    public Color areaColor = new Color(0, 1, 0.3f, 0.25f);

    void OnDrawGizmos()
    {
        Gizmos.color = areaColor;

        Vector3 pos = transform.position;

        // Draw horizontal circle outline
        const int segments = 64;
        Vector3 prevPoint = Vector3.zero;

        // Running up to i == segments closes the ring, since the angle reaches 2π and lands back
        // on the first point; i == 0 only seeds prevPoint.
        for (int i = 0; i <= segments; i++)
        {
            float angle = (i / (float)segments) * Mathf.PI * 2f;
            Vector3 point = pos + new Vector3(
                Mathf.Cos(angle) * radius,
                0f,
                Mathf.Sin(angle) * radius
            );

            if (i > 0)
                Gizmos.DrawLine(prevPoint, point);

            prevPoint = point;
        }

        // Center marker
        Gizmos.DrawWireSphere(pos, 0.25f);
    }
}
