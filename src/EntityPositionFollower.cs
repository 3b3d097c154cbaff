/*
 * Copies an ECS entity's LocalTransform onto this GameObject every LateUpdate, and destroys the
 * GameObject once its world is disposed, the entity no longer exists, or the entity lacks a
 * LocalTransform. Start disables the component in batch mode and, if no world was assigned, takes
 * the first client world. From the second copied frame on, any rotation that tilts the entity's up
 * axis more than 2 degrees from world up is logged as an error.
 */
using Unity.Entities;
using Unity.Transforms;
using Unity.NetCode;
using UnityEngine;

/// <summary>
/// Entity의 Transform을 GameObject로 직접 따라가게 하는 간단한 스크립트
/// </summary>
public class EntityPositionFollower : MonoBehaviour
{
    public Entity Entity;
    public World world;

    private Vector3 lastEntityPos;
    private Quaternion lastEntityRot;
    private bool initialized;

    void Start()
    {
        if (Application.isBatchMode)
        {
            enabled = false;
            return;
        }

        // world가 설정되지 않았으면 클라이언트 월드를 찾음
        if (world == null && ClientServerBootstrap.ClientWorlds.Count > 0)
        {
            // Only the first client world is taken, so a follower for any other world must have
            // world assigned before Start runs.
            world = ClientServerBootstrap.ClientWorlds[0];
        }
    }

    void LateUpdate()
    {
        if (Entity == Entity.Null || world == null)
            return;

        if (!world.IsCreated)
        {
            // A disposed world can no longer be queried, so the visual is removed instead of
            // reading from it.
            Destroy(gameObject);
            return;
        }

        EntityManager em = world.EntityManager;
        
        if (!em.Exists(Entity))
        {
            // Ghost가 사라졌으면 이 GameObject도 제거
            Debug.Log($"[VISUAL CLEANUP] Ghost disappeared. Destroying visual: {gameObject.name} | Entity: {Entity}");
            Destroy(gameObject);
            return;
        }

        if (!em.HasComponent<LocalTransform>(Entity))
        {
            Debug.LogWarning($"[VISUAL CLEANUP] Ghost has no LocalTransform. Destroying visual: {gameObject.name}");
            Destroy(gameObject);
            return;
        }

        // Entity의 Transform 데이터 읽기
        LocalTransform entityTransform = em.GetComponentData<LocalTransform>(Entity);
        Vector3 entityPos = entityTransform.Position;
        Quaternion entityRot = entityTransform.Rotation;

        if (initialized)
        {
            // Angle between the rotated up vector and world up; a pure yaw gives 0, while a
            // 5-degree roll gives 5 and is logged.
            float tilt = Vector3.Angle(entityRot * Vector3.up, Vector3.up);
            if (tilt > 2f)
            {
                Debug.LogError(
                    $"[PLAYER TILT] Entity={Entity} | " +
                    $"Tilt={tilt:F2}° | " +
                    $"Euler={entityRot.eulerAngles} | " +
                    $"Pos={entityPos}"
                );
            }
        }
        
        lastEntityPos = entityPos;
        lastEntityRot = entityRot;
        // Set after the check, so the first copied frame is never tested for tilt.
        initialized = true;

        // GameObject를 Entity와 정확히 일치
        transform.position = entityPos;
        transform.rotation = entityRot;
    }
}
