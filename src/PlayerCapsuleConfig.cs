using UnityEngine;

[CreateAssetMenu(menuName = "Physics/Player Capsule")]
public class PlayerCapsuleConfig : ScriptableObject
{
    public float radius = 0.5f; // 1 m diameter
    /// <summary>
    /// Distance between the capsule's segment endpoints; the radius extends past each end.
    /// </summary>
    public float height = 2.0f; // total height
    public float yOffset = 1.0f; // match your previous +1 lift
}
