/*
 * Client-side admin panel driven by a hotkey and UI buttons. Pressing Ctrl+Shift+P while the panel
 * is closed sends an admin access request through the AdminClientSystem found in a client world.
 * The panel opens only when the static AdminAccessReceived event reports true, and pressing the
 * hotkey again while it is open closes it. Opening saves the cursor lock state and visibility and
 * frees the cursor, and closing or disabling restores them. The button handlers read and trim the
 * target name and forward commands through the same client system, cancelling when no valid name
 * is given.
 */
using Unity.Entities;
using UnityEngine;
using UnityEngine.UI;

public class AdminConsoleUI : MonoBehaviour
{
    [Header("UI")]
    [SerializeField]
    private GameObject adminPanel;

    [SerializeField]
    private TMPro.TMP_InputField targetPlayerInput;

    private bool isOpen;

    private CursorLockMode previousLockState;

    private bool previousCursorVisibility;

    /// <summary>
    /// The lookup runs again on every access, scanning all worlds and returning the first client
    /// world's system, or null with an error log.
    /// </summary>
    private AdminClientSystem AdminSystem
    {
        get
        {
            foreach (World world in World.All)
            {
                if (world == null || !world.IsCreated)
                    continue;

                // Worlds without the GameClient flag are skipped, so a server world in the same
                // process is never chosen.
                if ((world.Flags & WorldFlags.GameClient) == 0)
                    continue;

                AdminClientSystem system = world.GetExistingSystemManaged<AdminClientSystem>();

                if (system != null)
                {
                    Debug.Log($"[ADMIN UI] AdminClientSystem found in World: {world.Name}");
                    return system;
                }
            }

            Debug.LogError("[ADMIN UI] AdminClientSystem not found in any ClientWorld!");
            return null;
        }
    }

    /// <summary>
    /// AdminAccessReceived is static, so the handler is added on enable and removed on disable and
    /// destroy, or the event keeps calling into a disabled or destroyed object.
    /// </summary>
    private void OnEnable()
    {
        AdminClientSystem.AdminAccessReceived +=
            OnAdminAccessReceived;
    }

    private void OnDestroy()
    {
        AdminClientSystem.AdminAccessReceived -=
            OnAdminAccessReceived;
    }

    /// <summary>
    /// Runs once for each access response; a denial leaves the panel state unchanged.
    /// </summary>
    private void OnAdminAccessReceived(bool isAdmin)
    {
        if (!isAdmin)
        {
            Debug.LogWarning(
                "[ADMIN UI] Access denied. This account is not an administrator.");

            return;
        }

        Debug.Log("[ADMIN UI] Admin verified. Opening panel.");

        OpenPanel();
    }

    private void Start()
    {
        Debug.Log("[ADMIN UI] Start() called.");

        // Without the panel every open and close would fail, so the component disables itself,
        // which also runs OnDisable and unsubscribes the event.
        if (adminPanel == null)
        {
            Debug.LogError("[ADMIN UI] AdminPanel reference missing!");
            enabled = false;
            return;
        }

        if (targetPlayerInput == null)
        {
            Debug.LogWarning("[ADMIN UI] Target Player Input reference missing!");
        }

        // The panel starts hidden whatever its state in the scene.
        adminPanel.SetActive(false);
        isOpen = false;

        Debug.Log("[ADMIN UI] Initialized. Panel closed.");
    }

    private void Update()
    {
        UnityEngine.InputSystem.Keyboard keyboard =
            UnityEngine.InputSystem.Keyboard.current;

        // Keyboard.current is null when no keyboard is present, so the hotkey is ignored.
        if (keyboard == null)
            return;

        // The modifiers only need to be held, but P must go down this frame, so holding the keys
        // fires once.
        if (keyboard.ctrlKey.isPressed &&
            keyboard.shiftKey.isPressed &&
            keyboard.pKey.wasPressedThisFrame)
        {
            Debug.Log("[ADMIN UI] Ctrl + Shift + P pressed. Requesting admin verification.");

            AdminClientSystem adminSystem = AdminSystem;

            if (adminSystem == null)
            {
                Debug.LogError("[ADMIN UI] AdminClientSystem unavailable.");
                return;
            }

            // Opening is asynchronous: only the request is sent here, and the panel opens later in
            // OnAdminAccessReceived.
            if (!isOpen)
            {
                adminSystem.RequestAdminAccess();
            }
            else
            {
                ClosePanel();
            }
        }
    }

    /// <summary>
    /// Switches state directly, with no access request in between.
    /// </summary>
    public void TogglePanel()
    {
        Debug.Log("[ADMIN UI] TogglePanel called. Current state: " +
                  (isOpen ? "OPEN" : "CLOSED"));

        if (isOpen)
            ClosePanel();
        else
            OpenPanel();
    }

    private void OpenPanel()
    {
        // A second grant while open keeps the saved cursor state.
        if (isOpen)
            return;

        Debug.Log("[ADMIN UI] Opening Admin Panel.");

        // Saved before the panel changes the cursor, so ClosePanel and OnDisable can restore the
        // exact earlier state.
        previousLockState = Cursor.lockState;
        previousCursorVisibility = Cursor.visible;

        adminPanel.SetActive(true);

        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        isOpen = true;

        Debug.Log("[ADMIN UI] Panel opened successfully.");
    }

    private void ClosePanel()
    {
        Debug.Log("[ADMIN UI] Closing Admin Panel.");

        adminPanel.SetActive(false);

        // Puts back the values saved by the most recent OpenPanel.
        Cursor.lockState = previousLockState;
        Cursor.visible = previousCursorVisibility;

        isOpen = false;

        Debug.Log("[ADMIN UI] Panel closed successfully.");
    }

    private void OnDisable()
    {
        Debug.Log("[ADMIN UI] OnDisable called.");

        AdminClientSystem.AdminAccessReceived -=
            OnAdminAccessReceived;

        // The cursor is restored only if the panel had taken it over, so disabling while closed
        // leaves the cursor alone.
        if (isOpen)
        {
            Cursor.lockState = previousLockState;
            Cursor.visible = previousCursorVisibility;

            isOpen = false;

            Debug.Log("[ADMIN UI] Cursor state restored.");
        }
    }

    public void TeleportToPlayer()
    {
        Debug.Log("[ADMIN UI] TeleportToPlayer button clicked.");
        Send(AdminCommandType.TeleportToPlayer, GetTargetName());
    }

    public void BringPlayer()
    {
        Debug.Log("[ADMIN UI] BringPlayer button clicked.");
        Send(AdminCommandType.BringPlayer, GetTargetName());
    }

    public void BringAll()
    {
        Debug.Log("[ADMIN UI] BringAll button clicked.");
        Send(AdminCommandType.BringAll);
    }

    /// <summary>
    /// Returns null rather than an empty string for a missing field or blank input, so that Send
    /// cancels; for example, "  " trims to empty and gives null.
    /// </summary>
    private string GetTargetName()
    {
        if (targetPlayerInput == null)
        {
            Debug.LogError("[ADMIN UI] Target Player Input is not assigned!");
            return null;
        }

        string playerName = targetPlayerInput.text.Trim();

        Debug.Log($"[ADMIN UI] Input field value: '{playerName}'");

        if (string.IsNullOrWhiteSpace(playerName))
        {
            Debug.LogWarning("[ADMIN UI] Player name is empty!");
            return null;
        }

        return playerName;
    }

    /// <summary>
    /// The "" default lets BringAll pass the null check without a target, while a null from
    /// GetTargetName stops the send.
    /// </summary>
    private void Send(
        AdminCommandType command,
        string targetName = "")
    {
        if (targetName == null)
        {
            Debug.LogWarning(
                "[ADMIN UI] Command cancelled: invalid target name.");
            return;
        }

        Debug.Log(
            $"[ADMIN UI] Preparing command: {command}, Target: '{targetName}'");

        AdminClientSystem adminSystem = AdminSystem;

        if (adminSystem == null)
        {
            Debug.LogError(
                "[ADMIN UI] Cannot send command: AdminClientSystem unavailable.");
            return;
        }

        Debug.Log("[ADMIN UI] Calling AdminClientSystem.SendAdminCommand().");

        adminSystem.SendAdminCommand(command, targetName);

        Debug.Log(
            $"[ADMIN UI] Command sent to AdminClientSystem: {command}");
    }
}
