/*
 * Shows a player's animation state for debugging by reading the PlayerAnimationState component of
 * the entity that the attached EntityPositionFollower tracks, and comparing it with the Animator's
 * Speed parameter. Update refreshes the entity handle every frame and writes a console report once
 * per updateInterval. OnGUI draws an on-screen label on each GUI pass, reading from that same
 * handle. Start must run first so that entityManager is set.
 */
using UnityEngine;
using Unity.Entities;

public class AnimationDebugDisplay : MonoBehaviour
{
    private Animator animator;
    private Entity playerEntity;
    private EntityManager entityManager;
    /// <summary>
    /// Seconds between console reports; with 1, Update logs at most once per second however high
    /// the frame rate is.
    /// </summary>
    private float updateInterval = 1f;
    private EntityPositionFollower follower;
    private float lastUpdateTime;

    void Start()
    {
        animator = GetComponent<Animator>();
        follower = GetComponent<EntityPositionFollower>();
        // Takes the first client world, so if there are several client worlds only the first one's
        // entities are inspected.
        var world = Unity.NetCode.ClientServerBootstrap.ClientWorlds[0];
        entityManager = world.EntityManager;
        lastUpdateTime = Time.time;
    }

    void Update()
    {
        // Nothing is logged until the follower has an entity, and playerEntity keeps its last
        // value for OnGUI to read.
        if (follower == null || follower.Entity == Entity.Null) return;
        playerEntity = follower.Entity;

        if (Time.time - lastUpdateTime >= updateInterval)
        {
            lastUpdateTime = Time.time;
            System.Text.StringBuilder debug = new System.Text.StringBuilder();
            debug.AppendLine("=== PLAYER ANIMATION DEBUG ===");
            
            // An exception from the entity or animator queries is appended to the report instead
            // of stopping the log.
            try 
            {
                if (entityManager.HasComponent<PlayerAnimationState>(playerEntity))
                {
                    var state = entityManager.GetComponentData<PlayerAnimationState>(playerEntity);
                    debug.AppendLine($"Speed (Ghost): {state.Speed:F2}");
                    debug.AppendLine($"IsJumping: {state.IsJumping}");
                    debug.AppendLine($"IsGrounded: {state.IsGrounded}");
                }
                else
                {
                    debug.AppendLine("PlayerAnimationState component NOT FOUND");
                }

                if (animator != null)
                {
                    debug.AppendLine($"Speed (Animator): {animator.GetFloat("Speed"):F2}");
                    if (animator.GetCurrentAnimatorClipInfo(0).Length > 0)
                    {
                        debug.AppendLine($"Current State: {animator.GetCurrentAnimatorClipInfo(0)[0].clip.name}");
                    }
                }
            }
            catch (System.Exception e)
            {
                debug.AppendLine($"ERROR: {e.Message}");
            }

            Debug.Log(debug.ToString());
        }
    }

    void OnGUI()
    {
        // Exceptions here are swallowed, so the label simply isn't drawn on that pass.
        try 
        {
            if (entityManager.HasComponent<PlayerAnimationState>(playerEntity))
            {
                var state = entityManager.GetComponentData<PlayerAnimationState>(playerEntity);
                GUIStyle style = new GUIStyle();
                style.fontSize = 20;
                style.normal.textColor = Color.green;
                style.fontStyle = FontStyle.Bold;
                
                System.Text.StringBuilder debug = new System.Text.StringBuilder();
                debug.AppendLine($"SPEED: {state.Speed:F2}");
                debug.AppendLine($"JUMPING: {state.IsJumping}");
                debug.AppendLine($"GROUNDED: {state.IsGrounded}");
                debug.AppendLine($"ANIM SPEED: {animator.GetFloat("Speed"):F2}");
                
                GUI.Label(new Rect(10, 10, 400, 180), debug.ToString(), style);
            }
        }
        catch {}
    }
}
