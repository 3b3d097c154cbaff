/*
 * Drives this GameObject's Animator "IsMoving" flag from the NPCAnimationState of the entity that
 * the EntityPositionFollower on the same GameObject points to. The entity is read through the
 * first client world's EntityManager, which Start caches. Update then polls the entity every frame
 * and does nothing until an entity is bound, still exists and carries the component.
 */
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;

namespace NPCSystem
{
    public class NPCAnimation : MonoBehaviour
    {
        private Animator animator;
        private EntityManager entityManager;
        private EntityPositionFollower follower;

        void Start()
        {
            animator = GetComponent<Animator>();
            follower = GetComponent<EntityPositionFollower>();

            // Without a follower there is no entity to read, so the world lookup is skipped and
            // Update returns early from then on.
            if (follower == null) return;

            World clientWorld = ClientServerBootstrap.ClientWorlds[0];
            if (clientWorld != null)
                entityManager = clientWorld.EntityManager;
        }

        void Update()
        {
            if (follower == null || follower.Entity == Entity.Null) return;
            // The bound entity can be destroyed on the client, so its existence is checked every
            // frame before reading.
            if (!entityManager.Exists(follower.Entity)) return;

            if (entityManager.HasComponent<NPCAnimationState>(follower.Entity))
            {
                var state = entityManager.GetComponentData<NPCAnimationState>(follower.Entity);
                // The state is stored as a byte: 1 means moving, and any other value means idle.
                bool isMoving = state.IsMoving == 1;

                if (animator != null && animator.runtimeAnimatorController != null)
                {
                    animator.SetBool("IsMoving", isMoving);
                }
            }
        }
    }
}
