/*
 * Connects keyboard input to a ship entity in the first client world. After
 * ShipEnterConfirmationSystem calls SetShipEntity, Update copies the ship's LocalTransform onto
 * this GameObject every frame and sends throttle, yaw and lift as a ShipInputRpc. Pressing F sends
 * a RequestExitShipRpc and sets isExiting, so no second request goes out while waiting. The
 * server's reply arrives through OnExitConfirmed, which clears isExiting, passes the position to
 * BoardingSystem and calls ReleaseShip, which stops Update. GetLocalNetworkId is shared with the
 * confirmation system to identify the local connection.
 */
using UnityEngine;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using Unity.NetCode;
using UnityEngine.InputSystem;
using Unity.Collections;

public class ShipController : MonoBehaviour
{
    [Header("Movement Settings")]
    public float maxForwardSpeed = 9f;
    public float maxBackwardSpeed = 5f;
    public float acceleration = 1f;
    public float turnSpeed = 0.3f;
    public float liftSpeed = 2f;

    private Entity shipEntity;
    private World clientWorld;
    /// <summary>
    /// isControlling and shipEntity together gate Update and both RPC senders; SetShipEntity sets
    /// both and ReleaseShip clears both.
    /// </summary>
    private bool isControlling = false;
    private Entity playerEntity;
    /// <summary>
    /// Set when an exit request is sent and cleared only by OnExitConfirmed, so pressing F again
    /// while waiting for the server sends nothing more.
    /// </summary>
    private bool isExiting = false;

    void Awake()
    {
        // A batch-mode build has no keyboard to read, so the component disables itself here and
        // Start never runs.
        if (Application.isBatchMode)
        {
            enabled = false;
            return;
        }
    }

    void Start()
    {
        // Uses the first client world; every entity lookup in this class reads from it.
        clientWorld = ClientServerBootstrap.ClientWorlds[0];
        gameObject.tag = "Ship";
        FindPlayerEntity();
    }

    void Update()
    {
        if (!isControlling || shipEntity == Entity.Null || clientWorld == null)
            return;

        var entityManager = clientWorld.EntityManager;

        if (!entityManager.Exists(shipEntity))
            return;

        if (!entityManager.HasComponent<LocalTransform>(shipEntity))
            return;

        var shipTransform = entityManager.GetComponentData<LocalTransform>(shipEntity);

        // The GameObject follows the simulated ship, so anything parented to it moves with the
        // ship.
        transform.position = shipTransform.Position;
        transform.rotation = shipTransform.Rotation;

        Keyboard kb = Keyboard.current;
        if (kb == null) return;

        // Opposite keys don't cancel out: the later check wins, so W with S gives -1, Shift with
        // Ctrl gives -1 and D with A gives -1.
        float throttleInput = 0f;
        if (kb.wKey.isPressed) throttleInput = 1f;
        if (kb.sKey.isPressed) throttleInput = -1f;

        float liftInput = 0f;
        if (kb.leftShiftKey.isPressed) liftInput = 1f;
        if (kb.leftCtrlKey.isPressed) liftInput = -1f;

        float yawInput = 0f;
        if (kb.dKey.isPressed) yawInput = 1f;
        if (kb.aKey.isPressed) yawInput = -1f;

        // Input is sent every frame while controlling, including all zeros, so releasing the keys
        // is sent as zeros rather than as nothing.
        SendShipInput(throttleInput, yawInput, liftInput);

        if (kb.fKey.wasPressedThisFrame && !isExiting)
        {
            ExitShip();
        }
    }

    private void SendShipInput(float throttle, float yaw, float lift)
    {
        if (clientWorld == null || shipEntity == Entity.Null)
            return;

        var entityManager = clientWorld.EntityManager;

        if (!entityManager.Exists(shipEntity))
            return;

        if (!entityManager.HasComponent<ShipOwner>(shipEntity))
            return;

        var shipOwner = entityManager.GetComponentData<ShipOwner>(shipEntity);

        // NetCode queues an RPC as a standalone entity carrying the RPC data plus
        // SendRpcCommandRequest; with no target connection set, a client sends it to the server.
        var requestEntity = entityManager.CreateEntity();

        entityManager.AddComponentData(requestEntity, new ShipInputRpc
        {
            ShipID = shipOwner.ShipID,
            Throttle = throttle,
            Yaw = yaw,
            Lift = lift
        });

        entityManager.AddComponent<SendRpcCommandRequest>(requestEntity);
    }

    /// <summary>
    /// Called by ShipEnterConfirmationSystem after the server confirms boarding; from the next
    /// Update on, input is read and sent for this ship.
    /// </summary>
    public void SetShipEntity(Entity entity, Entity playerEnt)
    {
        shipEntity = entity;
        playerEntity = playerEnt;
        isControlling = true;
        Debug.Log("[ShipController] ✅ Control navă activat");
    }

    public void ReleaseShip()
    {
        isControlling = false;
        shipEntity = Entity.Null;
        Debug.Log("[ShipController] ✅ Control navă eliberat");
    }

    private void ExitShip()
    {
        if (shipEntity == Entity.Null || isExiting)
            return;

        // Marked before sending so the F check in Update blocks further requests; ship input keeps
        // flowing until the confirmation arrives.
        isExiting = true;

        // ✅ Trimite cererea de ieșire către server
        // Server-ul va procesa cererea și va trimite poziția corectă înapoi
        SendExitShipRequest();
        
        Debug.Log("[ShipController] 🟡 Cerere de ieșire trimisă...");

        // NU setăm poziția imediat aici!
        // Poziția va fi actualizată de ShipEnterConfirmationSystem
    }
    
    // Metodă apelată când server-ul confirmă ieșirea
    public void OnExitConfirmed(Vector3 position)
    {
        Debug.Log($"[ShipController] ✅ Confirmare ieșire primită! Poziție: {position}");
        
        // Clearing the flag here allows a new exit request after the player boards again.
        isExiting = false;
        
        // Găsește BoardingSystem și apelează metoda de confirmare
        var boardingSystem = Object.FindFirstObjectByType<BoardingSystem>();
        if (boardingSystem != null)
        {
            boardingSystem.OnExitConfirmed(position);
        }
        
        // Runs last, after BoardingSystem has the position, and stops Update from sending input
        // for the released ship.
        ReleaseShip();
    }

    private void SendExitShipRequest()
    {
        if (clientWorld == null || shipEntity == Entity.Null)
            return;

        var entityManager = clientWorld.EntityManager;

        if (!entityManager.Exists(shipEntity))
            return;

        if (!entityManager.HasComponent<ShipOwner>(shipEntity))
        {
            Debug.LogWarning("[ShipController] ❌ Cannot exit: ship has no ShipOwner.");
            return;
        }

        var shipOwner = entityManager.GetComponentData<ShipOwner>(shipEntity);

        var requestEntity = entityManager.CreateEntity();

        entityManager.AddComponentData(requestEntity, new RequestExitShipRpc
        {
            ShipID = shipOwner.ShipID
        });

        entityManager.AddComponent<SendRpcCommandRequest>(requestEntity);

        Debug.Log($"[ShipController] 📤 Exit request sent for ShipID: {shipOwner.ShipID}");
    }

    private void FindPlayerEntity()
    {
        if (clientWorld == null || !clientWorld.IsCreated)
            return;

        var em = clientWorld.EntityManager;

        int localId = GetLocalNetworkId(em);
        // Zero means no NetworkId entity exists, so the client has no connection id to match
        // owners against.
        if (localId == 0)
            return;

        var query = em.CreateEntityQuery(
            ComponentType.ReadOnly<GhostOwner>(),
            ComponentType.ReadOnly<CharacterSelectionData>(),
            ComponentType.ReadOnly<LocalTransform>()
        );

        using var entities = query.ToEntityArray(Allocator.Temp);

        foreach (var e in entities)
        {
            var owner = em.GetComponentData<GhostOwner>(e);

            // Only the first ghost owned by the local connection that also has
            // CharacterSelectionData is taken as the player.
            if (owner.NetworkId == localId)
            {
                playerEntity = e;

                var data = em.GetComponentData<CharacterSelectionData>(e);

                Debug.Log("[ShipController] LOCAL PLAYER FOUND | " +
                          $"Entity={e} | " +
                          $"NetworkId={owner.NetworkId} | " +
                          $"Character={data.CharacterName}");
                return;
            }
        }

        // Left null when no character ghost owned by this connection exists at Start.
        playerEntity = Entity.Null;
        Debug.LogWarning(
            $"[ShipController] Local player not found for NetworkId={localId}"
        );
    }
    
    public static int GetLocalNetworkId(EntityManager em)
    {
        using var query = em.CreateEntityQuery(typeof(NetworkId));

        // Returns 0 instead of calling GetSingleton, which throws when no NetworkId entity exists.
        if (query.IsEmptyIgnoreFilter)
            return 0;

        return query.GetSingleton<NetworkId>().Value;
    }
}
