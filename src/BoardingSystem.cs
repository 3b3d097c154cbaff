/*
 * Runs the client-side boarding and ship-steering flow for the local player from Update. Update
 * goes through staged checks, and each stage returns early until it is satisfied: reconnect
 * detection, confirming the local player, locating its GameObject and entity, polling for an owned
 * ship in range, then showing prompts and reading E, F and Tab. Boarding and leaving are only
 * requested here, as RPC entities in the client world; the boarded flag changes when
 * OnEnterConfirmed or OnExitConfirmed is called. Taking the helm hands the ship to ShipController,
 * disables ServerMovementSystem and footsteps, and points the camera at the ship; letting go
 * reverses each step.
 */
using Unity.Entities;
using Unity.NetCode;
using Unity.Transforms;
using Unity.Mathematics;
using Unity.Collections;
using UnityEngine;
using UnityEngine.InputSystem;

public partial class BoardingSystem : MonoBehaviour
{
    /// <summary>
    /// interactionRange is a radius in world units used by FindNearbyShip. It is compared against
    /// squared distances, so the default of 20 becomes a limit of 400.
    /// </summary>
    [Header("Interaction")]
    public float interactionRange = 20f;

    /// <summary>
    /// Static mirror of isControllingShipLocal, for code that has no reference to this component.
    /// Every place that writes the local flag also writes this one.
    /// </summary>
    public static bool IsControllingShip = false;
    /// <summary>
    /// Set in Start to the most recent instance that started outside batch mode.
    /// </summary>
    public static BoardingSystem LocalInstance;

    private Entity shipEntity = Entity.Null;
    private World clientWorld;
    private GameObject player;
    /// <summary>
    /// True from OnEnterConfirmed until OnExitConfirmed or a reset. It gates F and Tab and selects
    /// the boarded prompt.
    /// </summary>
    private bool isBoarded = false;
    private Entity playerEntity;
    /// <summary>
    /// Set by FindNearbyShip when an owned ship lies within range. While it is false, Update
    /// searches every frame instead of every half second.
    /// </summary>
    private bool playerInRange = false;
    private bool initialized = false;
    private bool isLocalPlayer = false;
    /// <summary>
    /// Latch that makes HandlePrompts call ShowPrompt or HidePrompt once per state change rather
    /// than every frame.
    /// </summary>
    private bool promptVisible = false;
    /// <summary>
    /// Steering mode, meaningful only while boarded; false while boarded means the player is
    /// walking on the ship.
    /// </summary>
    private bool isControllingShipLocal = false;
    private ShipController shipController;
    private ServerMovementSystem movementSystem;
    private CameraController cameraController;

    // Reconnect detection
    private int lastNetworkId = 0;
    /// <summary>
    /// Set by CheckReconnect and acted on in the same Update, which then runs ResetAllState and
    /// skips the rest of that frame.
    /// </summary>
    private bool needsReconnectReset = false;
    /// <summary>
    /// Seconds accumulated since the last ship search while in range; reset to zero on each search.
    /// </summary>
    private float findShipTimer = 0f;

    void Start()
    {
        // In batch mode the component removes itself, so no prompts or input handling run.
        if (Application.isBatchMode)
        {
            Destroy(this);
            return;
        }

        LocalInstance = this;
        FindClientWorld();
        FindMovementSystem();
        FindComponents();

        // Clearing every flag makes Update start from the local-player check whatever state a
        // previous instance left in the statics.
        initialized = false;
        promptVisible = false;
        isControllingShipLocal = false;
        IsControllingShip = false;
        isBoarded = false;
        isLocalPlayer = false;
        needsReconnectReset = false;
        shipEntity = Entity.Null;
        playerEntity = Entity.Null;
    }

    /// <summary>
    /// Prefers the first world registered by ClientServerBootstrap, then falls back to the first
    /// world whose name has "Client" but not "Server". clientWorld stays null if neither matches,
    /// and the methods that use it return early in that case.
    /// </summary>
    void FindClientWorld()
    {
        clientWorld = null;
        if (ClientServerBootstrap.ClientWorlds != null && ClientServerBootstrap.ClientWorlds.Count > 0)
        {
            clientWorld = ClientServerBootstrap.ClientWorlds[0];
            if (clientWorld != null) return;
        }
        foreach (var world in World.All)
        {
            if (world.Name.Contains("Client") && !world.Name.Contains("Server"))
            {
                clientWorld = world;
                return;
            }
        }
    }

    /// <summary>
    /// Takes ServerMovementSystem from the first world flagged exactly Game or named with "Server".
    /// GetOrCreateSystemManaged adds the system to that world if it is absent, so the first
    /// matching world ends the search.
    /// </summary>
    void FindMovementSystem()
    {
        movementSystem = null;
        foreach (var world in World.All)
        {
            if (world.Flags == WorldFlags.Game || world.Name.Contains("Server"))
            {
                var system = world.GetOrCreateSystemManaged<ServerMovementSystem>();
                if (system != null) { movementSystem = system; return; }
            }
        }
    }

    /// <summary>
    /// Scene lookups for the first Player-tagged object, the first ShipController, and a
    /// CameraController on the main camera if one exists. Any of them can be null.
    /// </summary>
    void FindComponents()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        shipController = FindFirstObjectByType<ShipController>();
        cameraController = Camera.main?.GetComponent<CameraController>();
    }

    void Update()
    {
        // With no keyboard the whole per-frame flow is skipped, including the reconnect check.
        Keyboard keyboard = Keyboard.current;
        if (keyboard == null) return;

        // ── RECONNECT CHECK ──────────────────────────────────────────────────────
        // Detect when the client has reconnected and reset all state
        CheckReconnect();

        // The flag set by CheckReconnect is handled at once. Because ResetAllState clears
        // isLocalPlayer, the next frame restarts at the local-player stage.
        if (needsReconnectReset)
        {
            needsReconnectReset = false;
            ResetAllState();
            return;
        }

        // ── WAIT FOR LOCAL PLAYER ────────────────────────────────────────────────
        if (!isLocalPlayer)
        {
            // The flow stays here each frame until the CommandTarget singleton points at the
            // player entity.
            CheckIfLocalPlayer();
            if (!isLocalPlayer) return;
        }

        if (player == null)
        {
            // The Player-tagged object from Start may be missing. This looks for the position
            // follower bound to playerEntity that also carries the Player tag, and if none exists
            // yet it tries again next frame.
            player = System.Array.Find(FindObjectsByType<EntityPositionFollower>(FindObjectsSortMode.None),
                f => f.Entity == playerEntity && f.CompareTag("Player"))?.gameObject;
            return;
        }

        // ── INIT PLAYER ENTITY ───────────────────────────────────────────────────
        if (!initialized)
        {
            // Re-runs the GhostOwner lookup. Initialization completes only once an entity owned by
            // the local network id is found.
            FindPlayerEntity();
            if (playerEntity != Entity.Null) initialized = true;
            return;
        }

        // ── PLAYER ENTITY VALIDITY CHECK ─────────────────────────────────────────
        // If the player entity no longer exists (despawned), reset everything
        if (clientWorld != null)
        {
            // A despawned player entity sends the flow back to the initialization stage.
            // isLocalPlayer and the player GameObject are kept, so only the entity lookup repeats.
            bool playerEntityValid = clientWorld.EntityManager.Exists(playerEntity);
            if (!playerEntityValid)
            {
                initialized = false;
                playerEntity = Entity.Null;
                isBoarded = false;
                shipEntity = Entity.Null;
                return;
            }
        }

        // ── FIND NEARBY SHIP ─────────────────────────────────────────────────────
        findShipTimer += Time.deltaTime;
        // Searches every frame while no ship is in range, and only when the timer exceeds 0.5 s
        // once a ship is in range. For example, with 0.52 s accumulated, that frame searches and
        // restarts the timer.
        if (findShipTimer > 0.5f || !playerInRange)
        {
            findShipTimer = 0f;
            FindNearbyShip();
        }

        HandlePrompts();
        HandleInput(keyboard);
    }

    void CheckReconnect()
    {
        // Reads the NetworkId singleton. An empty query leaves lastNetworkId untouched, so losing
        // the id alone does not trigger a reset.
        if (clientWorld == null) return;

        var em = clientWorld.EntityManager;
        var networkIdQuery = em.CreateEntityQuery(ComponentType.ReadOnly<NetworkId>());
        if (networkIdQuery.IsEmptyIgnoreFilter) { networkIdQuery.Dispose(); return; }

        int currentNetworkId = networkIdQuery.GetSingleton<NetworkId>().Value;
        networkIdQuery.Dispose();

        // NetworkId changed = reconnected to server
        if (lastNetworkId != 0 && lastNetworkId != currentNetworkId)
        {
            // A stored value of 0 means no id has been seen yet, so the first id is only recorded.
            // For example, id 3 is recorded, later id 5 is read, a reset is flagged and 5 is
            // stored, so the next frame does not flag again.
            needsReconnectReset = true;
            lastNetworkId = currentNetworkId;
            return;
        }

        lastNetworkId = currentNetworkId;
    }

    /// <summary>
    /// Undoes what boarding and steering may have changed (ship, movement system, footsteps,
    /// camera, prompt), then clears the flags so Update rediscovers the player, its entity and a
    /// nearby ship from scratch. lastNetworkId is kept as the new baseline.
    /// </summary>
    void ResetAllState()
    {
        // Release ship controller
        if (shipController != null)
            shipController.ReleaseShip();

        // Re-enable player movement system
        if (movementSystem != null)
            movementSystem.Enabled = true;

        // Re-enable footstep controller
        var fc = player?.GetComponent<FootstepController>();
        if (fc != null)
        {
            fc.enabled = true;
            fc.gameObject.SetActive(true);
        }

        // Release camera
        if (cameraController != null)
            cameraController.ReleaseShipTarget();

        // Clear prompt
        InteractionPrompt.Instance?.HidePrompt();

        // Reset local state
        isBoarded = false;
        isControllingShipLocal = false;
        IsControllingShip = false;
        playerInRange = false;
        promptVisible = false;
        shipEntity = Entity.Null;
        playerEntity = Entity.Null;
        initialized = false;
        isLocalPlayer = false;
        findShipTimer = 0f;
    }

    /// <summary>
    /// Only transitions call into InteractionPrompt. Code that needs the boarded prompt shown again
    /// clears promptVisible first; the boarded strings are chosen by the steering flag when the
    /// prompt is shown.
    /// </summary>
    void HandlePrompts()
    {
        if (playerInRange && !isBoarded)
        {
            if (!promptVisible)
            {
                InteractionPrompt.Instance?.ShowPrompt("Press E to board ship");
                promptVisible = true;
            }
        }
        else if (isBoarded)
        {
            if (!promptVisible)
            {
                InteractionPrompt.Instance?.ShowPrompt(isControllingShipLocal ? "shipControl" : "playerControl");
                promptVisible = true;
            }
        }
        else
        {
            if (promptVisible)
            {
                InteractionPrompt.Instance?.HidePrompt();
                promptVisible = false;
            }
        }
    }

    /// <summary>
    /// E is accepted only in range and not boarded, and F and Tab only while boarded. Neither
    /// request changes isBoarded; the state waits for OnEnterConfirmed or OnExitConfirmed.
    /// </summary>
    void HandleInput(Keyboard keyboard)
    {
        if (playerInRange && !isBoarded && keyboard.eKey.wasPressedThisFrame)
            RequestEnterShip();

        if (isBoarded && keyboard.fKey.wasPressedThisFrame)
            RequestExitShip();

        if (keyboard.tabKey.wasPressedThisFrame && isBoarded)
            ToggleShipControl();
    }

    /// <summary>
    /// Lets other code set the boarded flag directly, without any of the side effects of the
    /// confirmation methods.
    /// </summary>
    public bool isOnShip { get => isBoarded; set => isBoarded = value; }

    /// <summary>
    /// Toggles only when the requested mode differs. ToggleShipControl can still refuse to leave
    /// steering, so the mode may stay on.
    /// </summary>
    public void ShowShipControls(bool show)
    {
        if (isControllingShipLocal != show) ToggleShipControl();
    }

    void ToggleShipControl()
    {
        // Leaving the helm is refused while W, A, S, D, left Shift or left Ctrl is held, and the
        // refusal text replaces the current prompt. Taking the helm has no such check.
        if (isControllingShipLocal)
        {
            var kb = Keyboard.current;
            if (kb != null)
            {
                bool anyDir = kb.wKey.isPressed || kb.sKey.isPressed ||
                              kb.aKey.isPressed || kb.dKey.isPressed ||
                              kb.leftShiftKey.isPressed || kb.leftCtrlKey.isPressed;
                if (anyDir)
                {
                    InteractionPrompt.Instance?.ShowPrompt("Stop the boat first!");
                    return;
                }
            }
        }

        isControllingShipLocal = !isControllingShipLocal;
        IsControllingShip = isControllingShipLocal;

        var fc = player?.GetComponent<FootstepController>();

        // Taking the helm gives ShipController the ship and player entities, stops player movement
        // and footsteps, and makes the camera follow the ShipController's transform.
        if (isControllingShipLocal)
        {
            if (shipController != null && shipEntity != Entity.Null)
                shipController.SetShipEntity(shipEntity, playerEntity);

            if (movementSystem != null)
                movementSystem.Enabled = false;

            if (fc != null) fc.enabled = false;

            if (cameraController != null && shipController != null)
                cameraController.SetShipTarget(shipController.transform);

            InteractionPrompt.Instance?.ShowPrompt("Ship control");
        }
        else
        {
            // Releasing the helm reverses each step. Turning the footstep GameObject off and on
            // makes Unity run its OnDisable and OnEnable again.
            if (shipController != null) shipController.ReleaseShip();    
            if (movementSystem != null) movementSystem.Enabled = true;
            if (fc != null)
            {
                fc.enabled = true;
                fc.gameObject.SetActive(false);
                fc.gameObject.SetActive(true);
            }
            if (cameraController != null) cameraController.ReleaseShipTarget();

            // The player is placed 0.1 units above the ship entity's position. For example, a ship
            // at (10, 2, -4) puts the player at (10, 2.1, -4).
            if (clientWorld != null && shipEntity != Entity.Null)
            {
                var em = clientWorld.EntityManager;
                if (em.Exists(shipEntity) && em.HasComponent<LocalTransform>(shipEntity))
                {
                    var shipPos = em.GetComponentData<LocalTransform>(shipEntity).Position;
                    player.transform.position = new Vector3(shipPos.x, shipPos.y + 0.1f, shipPos.z);
                }
            }

            InteractionPrompt.Instance?.ShowPrompt("Player control");
        }
    }
    /// <summary>
    /// Resolves the player entity first if needed and drops it if it no longer exists. The player
    /// is marked local only when the CommandTarget singleton targets that entity.
    /// </summary>
    void CheckIfLocalPlayer()
    {
        if (clientWorld == null) return;
        var em = clientWorld.EntityManager;
        if (playerEntity == Entity.Null) { FindPlayerEntity(); if (playerEntity == Entity.Null) return; }
        if (!em.Exists(playerEntity)) { playerEntity = Entity.Null; return; }
        var commandTargetQuery = em.CreateEntityQuery(ComponentType.ReadOnly<CommandTarget>());
        if (!commandTargetQuery.IsEmptyIgnoreFilter &&
            commandTargetQuery.GetSingleton<CommandTarget>().targetEntity == playerEntity)
            isLocalPlayer = true;
        commandTargetQuery.Dispose();
    }

    /// <summary>
    /// Queues a RequestEnterShipRpc carrying the ShipID from the nearby ship's ShipOwner; the
    /// SendRpcCommandRequest tag hands the entity to NetCode for sending. Nothing local changes
    /// until OnEnterConfirmed.
    /// </summary>
    void RequestEnterShip()
    {
        if (clientWorld == null || shipEntity == Entity.Null) return;
        var em = clientWorld.EntityManager;
        if (!em.Exists(shipEntity) || !em.HasComponent<ShipOwner>(shipEntity)) return;
        ShipOwner owner = em.GetComponentData<ShipOwner>(shipEntity);
        Entity rpcEntity = em.CreateEntity();
        em.AddComponentData(rpcEntity, new RequestEnterShipRpc { ShipID = owner.ShipID });
        em.AddComponent<SendRpcCommandRequest>(rpcEntity);
    }

    /// <summary>
    /// Works like RequestEnterShip but with RequestExitShipRpc, for the ship found by the last
    /// search.
    /// </summary>
    void RequestExitShip()
    {
        if (clientWorld == null || shipEntity == Entity.Null) return;
        var em = clientWorld.EntityManager;
        if (!em.Exists(shipEntity) || !em.HasComponent<ShipOwner>(shipEntity)) return;
        ShipOwner owner = em.GetComponentData<ShipOwner>(shipEntity);
        Entity rpcEntity = em.CreateEntity();
        em.AddComponentData(rpcEntity, new RequestExitShipRpc { ShipID = owner.ShipID });
        em.AddComponent<SendRpcCommandRequest>(rpcEntity);
    }

    /// <summary>
    /// Puts the unparented player at the given position in the boarded-but-walking state, with the
    /// ship released and movement enabled. Clearing promptVisible after hiding lets HandlePrompts
    /// show the boarded prompt next frame.
    /// </summary>
    public void OnEnterConfirmed(Vector3 position)
    {
        if (player != null) { player.transform.SetParent(null); player.transform.position = position; }
        isBoarded = true;
        promptVisible = false;
        isControllingShipLocal = false;
        IsControllingShip = false;

        InteractionPrompt.Instance?.HidePrompt();
        if (shipController != null) shipController.ReleaseShip();
        if (movementSystem != null) movementSystem.Enabled = true;
    }

    /// <summary>
    /// Clearing shipEntity and playerInRange makes the next Update search for ships every frame
    /// again. The footstep, camera, ship and movement steps match those used when releasing the
    /// helm.
    /// </summary>
    public void OnExitConfirmed(Vector3 position)
    {
        if (player != null) { player.transform.SetParent(null); player.transform.position = position; }
        isBoarded = false;
        shipEntity = Entity.Null;
        playerInRange = false;
        promptVisible = false;
        isControllingShipLocal = false;
        IsControllingShip = false;
        InteractionPrompt.Instance?.HidePrompt();

        FootstepController fc = player?.GetComponent<FootstepController>();
        if (fc != null)
        {
            fc.enabled = true;
            fc.gameObject.SetActive(false);
            fc.gameObject.SetActive(true);
        }
        if (cameraController != null) cameraController.ReleaseShipTarget();
        if (shipController != null) shipController.ReleaseShip();
        if (movementSystem != null) movementSystem.Enabled = true;
    }

    /// <summary>
    /// A local network id of 0 stops the search. Otherwise the first entity with GhostOwner and
    /// LocalTransform whose owner id matches becomes playerEntity; with no match it keeps its
    /// previous value. The arrays and query are disposed on both exit paths.
    /// </summary>
    void FindPlayerEntity()
    {
        if (clientWorld == null) return;
        var em = clientWorld.EntityManager;
        int localNetworkId = ShipController.GetLocalNetworkId(em);
        if (localNetworkId == 0) return;
        var query = em.CreateEntityQuery(ComponentType.ReadOnly<GhostOwner>(), ComponentType.ReadOnly<LocalTransform>());
        var entities = query.ToEntityArray(Allocator.Temp);
        var owners = query.ToComponentDataArray<GhostOwner>(Allocator.Temp);
        for (int i = 0; i < entities.Length; i++)
        {
            if (owners[i].NetworkId == localNetworkId && em.HasComponent<LocalTransform>(entities[i]))
            { playerEntity = entities[i]; entities.Dispose(); owners.Dispose(); query.Dispose(); return; }
        }
        entities.Dispose(); owners.Dispose(); query.Dispose();
    }

    /// <summary>
    /// Only ships whose OwnerCharName equals the player's CharacterName count. With range 20 the
    /// limit starts at 400: a ship 15 units away (225) is taken, then one 10 units away (100)
    /// replaces it. The test uses &lt;=, so a ship exactly at the range qualifies. With no match
    /// the result is Null and false.
    /// </summary>
    void FindNearbyShip()
    {
        if (clientWorld == null) return;
        var em = clientWorld.EntityManager;
        float3 playerPos = em.GetComponentData<LocalTransform>(playerEntity).Position;
        var query = em.CreateEntityQuery(ComponentType.ReadOnly<ShipOwner>(), ComponentType.ReadOnly<LocalTransform>());
        var entities = query.ToEntityArray(Allocator.Temp);
        var transforms = query.ToComponentDataArray<LocalTransform>(Allocator.Temp);
        var owners = query.ToComponentDataArray<ShipOwner>(Allocator.Temp);
        var characterName = em.GetComponentData<CharacterSelectionData>(playerEntity).CharacterName;
        Entity nearest = Entity.Null;
        float nearestDistSq = interactionRange * interactionRange;
        for (int i = 0; i < entities.Length; i++)
        {
            if (!owners[i].OwnerCharName.Equals(characterName)) continue;
            float distSq = math.distancesq(playerPos, transforms[i].Position);
            if (distSq <= nearestDistSq) { nearest = entities[i]; nearestDistSq = distSq; }
        }
        entities.Dispose(); transforms.Dispose(); owners.Dispose(); query.Dispose();
        shipEntity = nearest;
        playerInRange = nearest != Entity.Null;
    }
}
