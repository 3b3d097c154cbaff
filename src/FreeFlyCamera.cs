/*
 * Flies a camera freely, using mouse look and keyboard movement read from the Input System each
 * frame. Start takes yaw and pitch from the starting rotation. Update runs look before movement,
 * so each move uses the facing set in the same frame. Movement eases toward a target velocity
 * instead of jumping to it, and OnDisable releases the cursor.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class FreeFlyCamera : MonoBehaviour
{
    [Header("Movement")]
    [Min(0f)]
    public float cameraSpeed = 10f;
    [Min(0f)]
    public float fastSpeed = 35f;
    [Min(0f)]
    public float verticalSpeed = 10f;
    [Min(0.01f)]
    public float acceleration = 8f;

    [Header("Mouse Look")]
    [Range(0.01f, 2f)]
    public float mouseSensitivity = 0.15f;
    [Range(30f, 89f)]
    public float maxLookAngle = 85f;
    public bool invertMouseY = false;

    [Header("Controls")]
    public bool requireRightMouseButton = true;
    public KeyCode fastKey = KeyCode.LeftShift;

    [Header("Runtime")]
    public bool showCursor = true;

    float yaw;
    float pitch;

    Vector3 currentVelocity;
    bool looking;

    void Start()
    {
        Vector3 angles = transform.eulerAngles;

        yaw = angles.y;
        // Euler angles come back in the range 0..360, so a slight upward tilt of 350 becomes -10
        // here. Without this, the clamp below would snap that tilt to +85 and the camera would
        // face down.
        pitch = angles.x > 180f ? angles.x - 360f : angles.x;
    }

    void Update()
    {
        if (Keyboard.current == null || Mouse.current == null)
            return;

        HandleMouse();
        HandleMovement();
    }

    void HandleMouse()
    {
        bool mouseHeld = Mouse.current.rightButton.isPressed;

        if (requireRightMouseButton)
        {
            looking = mouseHeld;
        }
        else
        {
            looking = true;
        }

        // With requireRightMouseButton off, looking is true every frame, so the cursor stays
        // locked and hidden the whole time the component is enabled.
        Cursor.lockState = looking
            ? CursorLockMode.Locked
            : CursorLockMode.None;

        Cursor.visible = !looking && showCursor;

        if (!looking)
            return;

        Vector2 delta = Mouse.current.delta.ReadValue();

        yaw += delta.x * mouseSensitivity;

        float mouseY = delta.y * mouseSensitivity;

        pitch += invertMouseY ? mouseY : -mouseY;
        pitch = Mathf.Clamp(pitch, -maxLookAngle, maxLookAngle);

        transform.rotation = Quaternion.Euler(pitch, yaw, 0f);
    }

    void HandleMovement()
    {
        Keyboard kb = Keyboard.current;

        Vector3 input = Vector3.zero;

        // Forward / Back
        if (kb.wKey.isPressed) input.z += 1f;
        if (kb.sKey.isPressed) input.z -= 1f;

        // Left / Right
        if (kb.dKey.isPressed) input.x += 1f;
        if (kb.aKey.isPressed) input.x -= 1f;

        // Up / Down
        if (kb.eKey.isPressed) input.y += 1f;
        if (kb.qKey.isPressed) input.y -= 1f;

        // Clamping keeps diagonal input from being faster than straight input: holding W and D
        // gives (1,0,1) with length 1.41, which is cut to 1.
        input = Vector3.ClampMagnitude(input, 1f);

        float speed = kb.leftShiftKey.isPressed
            ? fastSpeed
            : cameraSpeed;

        Vector3 targetVelocity =
            transform.right * input.x * speed +
            transform.forward * input.z * speed +
            Vector3.up * input.y * verticalSpeed;

        // The blend factor is acceleration times deltaTime. At 8 and 60 fps it is about 0.13, so
        // each frame closes roughly 13% of the gap to the target, and the camera glides to a stop
        // after keys are released.
        currentVelocity = Vector3.Lerp(
            currentVelocity,
            targetVelocity,
            acceleration * Time.deltaTime
        );

        transform.position += currentVelocity * Time.deltaTime;
    }

    void OnDisable()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }
}
