/*
 * Bakes a starting PlayerAnimationState from the inspector values, with bools stored as 0 or 1
 * bytes. It adds PlayerStats.Default on the same entity, giving it movement values and a run flag.
 */
using Unity.Entities;
using UnityEngine;

public class PlayerAnimationStateAuthoring : MonoBehaviour
{
    public float Speed = 0f;
    public bool IsJumping = false;
    public bool IsGrounded;

    class Baker : Baker<PlayerAnimationStateAuthoring>
    {
        public override void Bake(PlayerAnimationStateAuthoring authoring)
        {
            Entity entity = GetEntity(TransformUsageFlags.Dynamic);
            AddComponent(entity, new PlayerAnimationState
            {
                Speed = authoring.Speed,
                IsJumping = (byte)(authoring.IsJumping ? 1 : 0),
                IsGrounded = (byte)(authoring.IsGrounded ? 1 : 0)
            });
            AddComponent(entity, PlayerStats.Default);
        }
    }
}
