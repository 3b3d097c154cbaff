/*
 * Bakes the inspector flag into an NPCAnimationState component on the authoring object's entity,
 * storing the bool as byte 1 or 0.
 */
using Unity.Entities;
using UnityEngine;

namespace NPCSystem
{
    public class NPCAnimationStateAuthoring : MonoBehaviour
    {
        public bool isMoving;

        private class Baker : Baker<NPCAnimationStateAuthoring>
        {
            public override void Bake(NPCAnimationStateAuthoring authoring)
            {
                // Dynamic usage gives the entity transform components that can change at runtime.
                var entity = GetEntity(TransformUsageFlags.Dynamic);
                AddComponent(entity, new NPCAnimationState
                {
                    IsMoving = (byte)(authoring.isMoving ? 1 : 0)
                });
            }
        }
    }
}
