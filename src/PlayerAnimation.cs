/*
 * Copies ECS animation data from the entity followed by EntityPositionFollower to the Animator
 * every frame. Start uses ClientWorlds[0] without checking it, so a client world must already
 * exist when this component starts. Each component is read only if the entity has it, so either
 * set of parameters can be missing.
 */
using UnityEngine;
using Unity.Entities;
using Unity.NetCode;
using Unity.Mathematics;
using Unity.Burst;

public class PlayerAnimation : MonoBehaviour
{
    Animator animator;
    Entity playerEntity;
    EntityManager entityManager;
    EntityPositionFollower follower;

    void Start()
    {
        animator = GetComponent<Animator>();
        follower = GetComponent<EntityPositionFollower>();
        World clientWorld = ClientServerBootstrap.ClientWorlds[0];
        entityManager = clientWorld.EntityManager;
    }

    void Update()
    {
        if (follower == null || follower.Entity == Entity.Null)
            return;

        playerEntity = follower.Entity;

        if (!entityManager.Exists(playerEntity))
            return;

        // Obtenir les composants d'animation
        if (entityManager.HasComponent<PlayerAnimationState>(playerEntity))
        {
            var animState = entityManager.GetComponentData<PlayerAnimationState>(playerEntity);
            
            // Mettre à jour les paramètres de l'Animator
            animator.SetFloat("Speed", animState.Speed);
            // Byte flags count as true only when exactly 1. Emote1 is never set by
            // PlayerAnimationStateAuthoring, so it starts at 0.
            animator.SetBool("IsJumping", animState.IsJumping == 1);
            animator.SetBool("IsGrounded", animState.IsGrounded == 1);
            animator.SetBool("Emote1", animState.Emote1 == 1);
        }

        // Mettre à jour IsRunning depuis PlayerStats
        if (entityManager.HasComponent<PlayerStats>(playerEntity))
        {
            var stats = entityManager.GetComponentData<PlayerStats>(playerEntity);
            bool isRunning = stats.IsRunning == 1;
            animator.SetBool("IsRunning", isRunning);
        }
    }
}
