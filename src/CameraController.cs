/*
 * Drives a third-person orbit camera around the local player's visual, or around a ship once
 * SetShipTarget has been called. Each LateUpdate follows the ship while the static
 * IsControllingShip flag is set and a ship transform is held. Otherwise it finds the local player
 * by matching the client world's NetworkId against GhostOwner, then picks the
 * EntityPositionFollower bound to that entity. UpdateCamera turns mouse input into yaw, pitch and
 * desired distance, and eases yaw back behind the target after a right-drag ends. It then
 * sphere-casts for obstacles and smooths the real distance before placing and aiming the camera.
 */
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.InputSystem;

public class CameraController : MonoBehaviour
{
    [Header("Follow Settings")]
    public float distance = 6f;
    /// <summary>
    /// Height above the target's pivot that the camera orbits and looks at; it is also the
    /// sphere-cast origin.
    /// </summary>
    public float lookHeight = 1.5f;

    [Header("Zoom Settings")]
    public float zoomSpeed = 2f;

    /// <summary>
    /// Clamp range for player-mode scroll zoom; it is applied only when a scroll happens, so the
    /// starting distance is not clamped.
    /// </summary>
    public float minDistance = 2f;
    public float maxDistance = 10f;

    [Header("Ship Zoom Settings")]
    public float shipMinDistance = 5f;
    public float shipMaxDistance = 30f;
    public float shipDefaultDistance = 15f;

    [Header("Pitch Settings")]
    public float defaultPitch = 25f;
    /// <summary>
    /// Pitch limits in degrees; positive pitch puts the camera above the look point.
    /// </summary>
    public float minPitch = -30f;
    public float maxPitch = 60f;
    public float pitchSensitivity = 2f;

    [Header("Free Look")]
    public float yawSensitivity = 2f;

    [Header("Camera Collision")]
    public bool enableObstacleDetection = true;

    /// <summary>
    /// ~0 sets every bit, so by default the sphere cast tests all layers.
    /// </summary>
    public LayerMask obstacleMask = ~0;

    public float collisionRadius = 0.25f;
    /// <summary>
    /// Subtracted from the hit distance so the camera stops short of the surface it hit.
    /// </summary>
    public float collisionPadding = 0.2f;

    /// <summary>
    /// The zoom-in time applies whenever the target distance is below the current one, so a new
    /// obstacle pulls the camera in faster than the longer zoom-out time lets it ease back.
    /// </summary>
    public float collisionZoomInTime = 0.08f;
    public float collisionZoomOutTime = 0.3f;

    /// <summary>
    /// Floor on the collision-limited distance, so a hit right at the look point cannot put the
    /// camera inside it.
    /// </summary>
    public float minCollisionDistance = 0.3f;

    [Header("Camera Return")]
    public bool returnToDefaultOnRelease = true;

    /// <summary>
    /// Multiplied by Time.deltaTime to form the LerpAngle factor in ReturnToDefault.
    /// </summary>
    public float returnSpeed = 3f;
    public float returnPitchSpeed = 2f;

    /// <summary>
    /// Set when the right button is released and cleared once yaw is within 0.1° of the target's
    /// back direction.
    /// </summary>
    private bool returningToDefault;

    private float currentDistance;
    private float desiredDistance;

    private float currentYaw;
    private float currentPitch;

    /// <summary>
    /// Velocity state owned by SmoothDamp; it is zeroed whenever the distance is reset directly.
    /// </summary>
    private float distanceVelocity;

    private bool isRotating;
    /// <summary>
    /// False means the next LateUpdate derives yaw and pitch from where the camera currently sits.
    /// </summary>
    private bool orbitInitialized;

    private Vector2 lastMousePos;

    private Transform currentTarget;
    private Transform shipTarget;

    /// <summary>
    /// Static, so every instance and any other code share one ship-mode flag.
    /// </summary>
    public static bool IsControllingShip = false;

    private Entity localPlayerEntity = Entity.Null;
    private World clientWorld;

    private void Start()
    {
        // Headless batch runs have no camera to drive, so the component switches itself off.
        if (Application.isBatchMode)
        {
            enabled = false;
            return;
        }
        desiredDistance = distance;
        currentDistance = distance;

        currentPitch = defaultPitch;
        currentYaw = 0f;

        // Can leave currentTarget null while no client world or connection exists yet; LateUpdate
        // retries each frame.
        FindLocalPlayer();

        if (currentTarget != null)
        {
            InitializeOrbitFromCamera();
        }
    }

    private void LateUpdate()
    {
        if (Application.isBatchMode) return;

        // Ship mode skips the player search entirely.
        if (IsControllingShip && shipTarget != null)
        {
            UpdateCamera(shipTarget, true);
            return;
        }

        if (currentTarget == null)
            FindLocalPlayer();

        if (currentTarget == null)
            return;

        if (!orbitInitialized)
        {
            InitializeOrbitFromCamera();
        }

        UpdateCamera(currentTarget, false);
    }

    /// <summary>
    /// Searches only the first client world. GetSingleton requires exactly one NetworkId entity,
    /// which is taken as the local connection id. If no matching EntityPositionFollower exists yet,
    /// currentTarget stays null and the whole search repeats next frame.
    /// </summary>
    private void FindLocalPlayer()
    {
        if (clientWorld == null || !clientWorld.IsCreated)
        {
            if (ClientServerBootstrap.ClientWorlds.Count == 0)
                return;
            clientWorld = ClientServerBootstrap.ClientWorlds[0];
        }

        var em = clientWorld.EntityManager;
        var nidQuery = em.CreateEntityQuery(ComponentType.ReadOnly<NetworkId>());
        if (nidQuery.IsEmptyIgnoreFilter)
        {
            // Both query objects are disposed on every path, because a fresh query is created on
            // each call.
            nidQuery.Dispose();
            return;
        }

        var localNetId = nidQuery.GetSingleton<NetworkId>().Value;
        nidQuery.Dispose();
        var query = em.CreateEntityQuery(ComponentType.ReadOnly<GhostOwner>(),
                                        ComponentType.ReadOnly<CharacterSelectionData>());
        using (var entities = query.ToEntityArray(Unity.Collections.Allocator.Temp))
        {
            foreach (var entity in entities)
            {
                var owner = em.GetComponentData<GhostOwner>(entity);
                if (owner.NetworkId == localNetId)
                {
                    localPlayerEntity = entity;
                    break;
                }
            }
        }

        query.Dispose();

        if (localPlayerEntity == Entity.Null)
            return;

        var followers =
            FindObjectsByType<EntityPositionFollower>(
                FindObjectsSortMode.None);

        foreach (var follower in followers)
        {
            if (follower.Entity != localPlayerEntity) continue;

            currentTarget = follower.transform;
            // Forces the orbit to be re-derived from the camera's present position rather than
            // snapping.
            orbitInitialized = false;

            Debug.Log($"[CameraController] LOCAL PLAYER FOUND | " +
                      $"NetworkId={localNetId} | " +
                      $"Entity={localPlayerEntity} | " +
                      $"Visual={currentTarget.name}");
            break;
        }
    }

    /// <summary>
    /// Inverts CalculateOrbitPosition so the orbit starts where the camera already is. For example,
    /// an offset of (0, 3, -3) gives dist ≈ 4.24, pitch = asin(0.707) = 45° and yaw = atan2(0, -3)
    /// = 180°. The distance itself is left unchanged.
    /// </summary>
    private void InitializeOrbitFromCamera()
    {
        if (currentTarget == null)
            return;

        Vector3 lookPos =
            currentTarget.position + Vector3.up * lookHeight;

        Vector3 offset =
            transform.position - lookPos;

        // Offsets shorter than 0.1 units give unstable angles, so the orbit falls back to sitting
        // behind the target.
        if (offset.sqrMagnitude > 0.01f)
        {
            float dist = offset.magnitude;

            // The clamp keeps rounding from pushing the ratio outside asin's domain.
            currentPitch =
                Mathf.Asin(
                    Mathf.Clamp(offset.y / dist, -1f, 1f)
                ) * Mathf.Rad2Deg;

            currentYaw =
                Mathf.Atan2(offset.x, offset.z)
                * Mathf.Rad2Deg;
        }
        else
        {
            InitializeOrbitBehind(currentTarget);
        }

        currentPitch =
            Mathf.Clamp(currentPitch, minPitch, maxPitch);

        orbitInitialized = true;
    }

    /// <summary>
    /// Yaw of the target's flattened backward vector: a target facing +Z gives backward (0, 0, -1)
    /// and yaw 180°.
    /// </summary>
    private void InitializeOrbitBehind(Transform target)
    {
        Vector3 backward = -target.forward;
        backward.y = 0;
        backward.Normalize();

        currentYaw =
            Mathf.Atan2(backward.x, backward.z)
            * Mathf.Rad2Deg;

        currentPitch = defaultPitch;
    }

    /// <summary>
    /// Scroll moves desiredDistance only; the visible distance follows later through SmoothDamp in
    /// UpdateCamera.
    /// </summary>
    private void HandleInput(bool isShip)
    {
        if (Mouse.current == null)
            return;

        float activeMinDist =
            isShip ? shipMinDistance : minDistance;

        float activeMaxDist =
            isShip ? shipMaxDistance : maxDistance;

        float scroll =
            Mouse.current.scroll.ReadValue().y;

        if (Mathf.Abs(scroll) > 0.01f)
        {
            // A scroll of 1 with zoomSpeed 2 at deltaTime 0.016 moves 1 × 2 × 0.016 × 10 = 0.32
            // units closer; a positive scroll zooms in.
            desiredDistance -=
                scroll * zoomSpeed
                * Time.deltaTime * 10f;

            desiredDistance =
                Mathf.Clamp(
                    desiredDistance,
                    activeMinDist,
                    activeMaxDist
                );
        }

        if (Mouse.current.rightButton.wasPressedThisFrame)
        {
            isRotating = true;

            // Recording the position at press time keeps the first drag frame from jumping.
            lastMousePos =
                Mouse.current.position.ReadValue();
        }

        if (Mouse.current.rightButton.wasReleasedThisFrame)
        {
            isRotating = false;

            if (returnToDefaultOnRelease)
                returningToDefault = true;
        }

        if (isRotating &&
            Mouse.current.rightButton.isPressed)
        {
            Vector2 currentMousePos =
                Mouse.current.position.ReadValue();

            Vector2 delta =
                currentMousePos - lastMousePos;

            lastMousePos = currentMousePos;

            if (delta.sqrMagnitude > 0.0001f)
            {
                // A 10-pixel drag right with sensitivity 2 adds 2° of yaw; dragging up lowers
                // pitch because delta.y is subtracted.
                currentYaw +=
                    delta.x * yawSensitivity * 0.1f;

                currentPitch -=
                    delta.y * pitchSensitivity * 0.1f;

                currentPitch =
                    Mathf.Clamp(
                        currentPitch,
                        minPitch,
                        maxPitch
                    );
            }
        }
    }

    /// <summary>
    /// Builds a unit orbit vector from yaw and pitch, then sphere-casts along it from the look
    /// point out to desiredDistance. Only the distance is smoothed: yaw and pitch changes move the
    /// camera immediately.
    /// </summary>
    private void UpdateCamera(
        Transform target,
        bool isShip
    )
    {
        if (target == null)
            return;

        HandleInput(isShip);

        // Auto-return runs only while the user is not dragging, and it adjusts yaw only.
        if (!isRotating)
            ReturnToDefault(target);

        Vector3 lookPos =
            target.position + Vector3.up * lookHeight;

        Vector3 orbitPos =
            CalculateOrbitPosition(
                Vector3.zero,
                1f,
                currentYaw,
                currentPitch
            );

        Vector3 direction =
            orbitPos.normalized;

        float targetDistance =
            desiredDistance;

        if (enableObstacleDetection)
        {
            if (Physics.SphereCast(
                    lookPos,
                    collisionRadius,
                    direction,
                    out RaycastHit hit,
                    desiredDistance,
                    obstacleMask,
                    QueryTriggerInteraction.Ignore))
            {
                // A hit at 3.0 with 0.2 padding gives 2.8; a hit at 0.4 gives max(0.3, 0.2) = 0.3.
                targetDistance =
                    Mathf.Max(
                        minCollisionDistance,
                        hit.distance - collisionPadding
                    );

                // Debug lines show in the editor Scene view only: red to the hit point, green
                // along a clear path.
                Debug.DrawLine(
                    lookPos,
                    hit.point,
                    Color.red);
            }
            else
            {
                Debug.DrawLine(
                    lookPos,
                    lookPos
                    + direction * desiredDistance,
                    Color.green);
            }
        }

        float smoothTime =
            (targetDistance < currentDistance)
            ? collisionZoomInTime
            : collisionZoomOutTime;

        currentDistance =
            Mathf.SmoothDamp(
                currentDistance,
                targetDistance,
                ref distanceVelocity,
                smoothTime
            );

        transform.position =
            lookPos
            + direction * currentDistance;

        transform.LookAt(lookPos);
    }

    /// <summary>
    /// Converts spherical angles to Cartesian: yaw 0 and pitch 0 give (0, 0, radius) on +Z, and yaw
    /// 90° gives +X.
    /// </summary>
    private Vector3 CalculateOrbitPosition(
        Vector3 center,
        float radius,
        float yawDegrees,
        float pitchDegrees)
    {
        float yawRad =
            yawDegrees * Mathf.Deg2Rad;

        float pitchRad =
            pitchDegrees * Mathf.Deg2Rad;

        float x =
            radius
            * Mathf.Cos(pitchRad)
            * Mathf.Sin(yawRad);

        float y =
            radius
            * Mathf.Sin(pitchRad);

        float z =
            radius
            * Mathf.Cos(pitchRad)
            * Mathf.Cos(yawRad);

        return center + new Vector3(x, y, z);
    }

    /// <summary>
    /// Passing null is allowed; LateUpdate will then search for the local player again.
    /// </summary>
    public void SetTarget(Transform target)
    {
        currentTarget = target;
        orbitInitialized = false;

        if (target != null)
            InitializeOrbitFromCamera();
    }

    /// <summary>
    /// Snaps both current and desired distance to the ship default and places the camera behind the
    /// ship. Marking the orbit initialized keeps that yaw when the ship is later released.
    /// </summary>
    public void SetShipTarget(Transform ship)
    {
        if (ship == null)
            return;

        shipTarget = ship;
        IsControllingShip = true;

        desiredDistance = shipDefaultDistance;
        currentDistance = shipDefaultDistance;
        distanceVelocity = 0f;

        InitializeOrbitBehind(ship);

        isRotating = false;
        orbitInitialized = true;

        Debug.Log(
            $"[CameraController] Ship camera activated.");
    }

    /// <summary>
    /// Only desiredDistance is reset, so SmoothDamp carries the camera back from the ship distance.
    /// The player orbit continues from the ship-mode yaw and pitch.
    /// </summary>
    public void ReleaseShipTarget()
    {
        IsControllingShip = false;
        shipTarget = null;

        desiredDistance = distance;
        distanceVelocity = 0f;

        isRotating = false;

        Debug.Log(
            $"[CameraController] Ship camera released.");
    }

    /// <summary>
    /// Each frame closes a fraction returnSpeed × deltaTime of the yaw gap, e.g. 3 × 0.016 = 4.8%.
    /// It snaps and stops once within 0.1°; pitch is left as it is.
    /// </summary>
    private void ReturnToDefault(Transform target)
    {
        if (!returningToDefault || target == null)
            return;

        Vector3 backward = -target.forward;
        backward.y = 0;
        backward.Normalize();

        float targetYaw =
            Mathf.Atan2(backward.x, backward.z)
            * Mathf.Rad2Deg;

        currentYaw =
            Mathf.LerpAngle(
                currentYaw,
                targetYaw,
                returnSpeed * Time.deltaTime
            );

        if (Mathf.Abs(
                Mathf.DeltaAngle(
                    currentYaw,
                    targetYaw)) < 0.1f)
        {
            currentYaw = targetYaw;
            returningToDefault = false;
        }
    }

    /// <summary>
    /// In the editor, draws the cast sphere at the look point and at the camera, with the line
    /// between them.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        if (!enableObstacleDetection)
            return;

        Transform target =
            IsControllingShip
            ? shipTarget
            : currentTarget;

        if (target == null)
            return;

        Vector3 lookPos =
            target.position
            + Vector3.up * lookHeight;

        Gizmos.color = Color.yellow;

        Gizmos.DrawWireSphere(
            lookPos,
            collisionRadius);

        Gizmos.color = Color.cyan;

        Gizmos.DrawLine(
            lookPos,
            transform.position);

        Gizmos.DrawWireSphere(
            transform.position,
            collisionRadius);
    }
}
