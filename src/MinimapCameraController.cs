/*
 * Keeps a top-down minimap camera above the local player. Update locates the first client world
 * and the player entity whose GhostOwner matches the connection's NetworkId. It copies that
 * entity's ECS position into a dummy GameObject and records its yaw, revalidating the entity each
 * frame and searching again if it vanishes. LateUpdate then lerps the camera to a fixed height
 * above the dummy and slerps its rotation from the recorded yaw.
 */
using Unity.Entities;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;

public class MinimapCameraController : MonoBehaviour
{
    [Header("Settings")]
    public float height = 100f;
    /// <summary>
    /// Per-second lerp factor: 10 at deltaTime 0.016 closes 16% of the gap each frame.
    /// </summary>
    public float followSmoothness = 10f;
    public float rotationSmoothness = 5f;
    public bool rotateWithPlayer = true;
    
    private Transform target;
    private Entity localPlayerEntity = Entity.Null;
    private World clientWorld;
    /// <summary>
    /// Created in Start and kept across scene loads; OnDestroy removes it.
    /// </summary>
    private GameObject targetDummy;
    private float currentYaw = 0f;
    private float lastLoggedYaw = 0f;
    
    void Start()
    {
        targetDummy = new GameObject("MinimapTarget");
        target = targetDummy.transform;
        DontDestroyOnLoad(targetDummy);
        currentYaw = 0f;
        Debug.Log("[MINIMAP] Started");
    }

    void Update()
    {
        // ═══════════════════════════════════════════
        // CLIENT WORLD ACCESS
        // ═══════════════════════════════════════════
        if (clientWorld == null || !clientWorld.IsCreated)
        {
            clientWorld = GetClientWorld();
            if (clientWorld == null)
                return;
        }

        var em = clientWorld.EntityManager;

        // ═══════════════════════════════════════════
        // VALIDATE EXISTING ENTITY
        // ═══════════════════════════════════════════
        if (localPlayerEntity != Entity.Null)
        {
            // An entity that was destroyed or lost its LocalTransform is dropped so that a new
            // search runs this frame.
            if (!em.Exists(localPlayerEntity) ||
                !em.HasComponent<LocalTransform>(localPlayerEntity))
            {
                Debug.LogWarning(
                    "[MINIMAP] Previous player entity disappeared. Searching again...");

                localPlayerEntity = Entity.Null;
            }
        }

        // ═══════════════════════════════════════════
        // FIND LOCAL PLAYER
        // ═══════════════════════════════════════════
        if (localPlayerEntity == Entity.Null)
        {
            FindLocalPlayer(em);
        }

        // ═══════════════════════════════════════════
        // VALIDATE AGAIN AFTER SEARCH
        // ═══════════════════════════════════════════
        if (localPlayerEntity == Entity.Null)
            return;

        if (!em.Exists(localPlayerEntity))
        {
            localPlayerEntity = Entity.Null;
            return;
        }

        if (!em.HasComponent<LocalTransform>(localPlayerEntity))
        {
            localPlayerEntity = Entity.Null;
            return;
        }

        // ═══════════════════════════════════════════
        // READ TRANSFORM
        // ═══════════════════════════════════════════
        var playerTransform = em.GetComponentData<LocalTransform>(
            localPlayerEntity);

        // Converts the float3 position to a Vector3 component by component.
        targetDummy.transform.position = new Vector3(
            playerTransform.Position.x,
            playerTransform.Position.y,
            playerTransform.Position.z);

        if (rotateWithPlayer)
        {
            Quaternion playerRot = new Quaternion(
                playerTransform.Rotation.value.x,
                playerTransform.Rotation.value.y,
                playerTransform.Rotation.value.z,
                playerTransform.Rotation.value.w);

            // eulerAngles.y lies in 0–360 and is consumed by LateUpdate.
            currentYaw = playerRot.eulerAngles.y;

            if (Mathf.Abs(Mathf.DeltaAngle(lastLoggedYaw, currentYaw)) > 1f)
            {
                lastLoggedYaw = currentYaw;
            }
        }
    }

    void LateUpdate()
    {
        if (target == null)
            return;
        
        // Only the height is offset; X and Z track the player directly.
        Vector3 desiredPosition = new Vector3(
            target.position.x,
            target.position.y + height,
            target.position.z);

        transform.position = Vector3.Lerp(
            transform.position,
            desiredPosition,
            followSmoothness * Time.deltaTime);
        
        if (rotateWithPlayer)
        {
            // X = 90° points the camera straight down, and a roll of -yaw turns the map so the
            // player's heading points up on screen; yaw 90° gives roll -90°.
            Quaternion targetRotation = Quaternion.Euler(
                90f, 0f, -currentYaw);

            transform.rotation = Quaternion.Slerp(
                transform.rotation,
                targetRotation,
                rotationSmoothness * Time.deltaTime);
        }
        else
        {
            // North-up mode sets the rotation instantly with no smoothing.
            transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        }
    }

    /// <summary>
    /// Reads the connection's NetworkId, then scans entities that have GhostOwner, LocalTransform
    /// and PlayerAnimationState. The first one owned by that id becomes the tracked player; if none
    /// matches, the field stays null and Update tries again next frame.
    /// </summary>
    private void FindLocalPlayer(EntityManager em)
    {
        var nidQuery = em.CreateEntityQuery(
            ComponentType.ReadOnly<NetworkId>());
        
        if (nidQuery.IsEmptyIgnoreFilter)
        {
            nidQuery.Dispose();
            return;
        }

        var localNetId = nidQuery.GetSingleton<NetworkId>().Value;
        nidQuery.Dispose();

        var query = em.CreateEntityQuery(
            ComponentType.ReadOnly<GhostOwner>(),
            ComponentType.ReadOnly<LocalTransform>(),
            ComponentType.ReadOnly<PlayerAnimationState>());

        var entities = query.ToEntityArray(
            Unity.Collections.Allocator.Temp);
        
        foreach (var entity in entities)
        {
            var owner = em.GetComponentData<GhostOwner>(entity);
            
            if (owner.NetworkId == localNetId)
            {
                localPlayerEntity = entity;
                Debug.Log(
                    $"[MINIMAP] LOCAL PLAYER FOUND | " +
                    $"NetworkId={localNetId} | Entity={entity}");
                break;
            }
        }
        
        entities.Dispose();
        query.Dispose();
    }
    
    /// <summary>
    /// Returns null until a client world exists and is created, which makes Update return early.
    /// </summary>
    private Unity.Entities.World GetClientWorld()
    {
        if (Unity.NetCode.ClientServerBootstrap.ClientWorlds.Count > 0)
        {
            var world = Unity.NetCode.ClientServerBootstrap.ClientWorlds[0];
            if (world != null && world.IsCreated)
                return world;
        }
        return null;
    }
    
    void OnDestroy()
    {
        if (targetDummy != null)
            Destroy(targetDummy);
    }
}
