/*
 * Handles the options panel toggled with F10 and the account-deletion flow, wiring button
 * listeners in Awake and removing them in OnDestroy. Confirming deletion sends a
 * DeleteAccountRequestRpc holding the typed password through the first created client world. From
 * then on Update polls that world each frame and quits the application once its connection,
 * checked to exist at send time, is gone.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using UnityEngine.InputSystem;


public class OptionsUI : MonoBehaviour
{
    [Header("Options Buttons")]
    [SerializeField] private Button logoutButton;
    [SerializeField] private Button quitButton;
    [SerializeField] private Button deleteAccountButton;
    [SerializeField] private GameObject optionsPanel;

    [Header("Delete Account Confirmation")]
    [SerializeField] private GameObject deleteConfirmation;
    [SerializeField] private TMP_InputField passwordField;
    [SerializeField] private Button confirmDeleteButton;
    [SerializeField] private Button cancelDeleteButton;

    /// <summary>
    /// Set by ConfirmDelete; only a change from connected to disconnected triggers the quit, and
    /// wasConnected supplies the connected side of that change.
    /// </summary>
    private bool waitingForDeletionDisconnect;
    private bool wasConnected;
    private World deletionClientWorld;

    private void Awake()
    {
        if (deleteAccountButton != null)
            deleteAccountButton.onClick.AddListener(OnDeleteAccount);

        if (confirmDeleteButton != null)
            confirmDeleteButton.onClick.AddListener(ConfirmDelete);

        if (cancelDeleteButton != null)
            cancelDeleteButton.onClick.AddListener(CancelDelete);

        if (quitButton != null)
            quitButton.onClick.AddListener(QuitApplication);
    }

    private void Start()
    {
        if (optionsPanel != null)
            optionsPanel.SetActive(false);

        if (deleteConfirmation != null)
            deleteConfirmation.SetActive(false);
    }

    private void Update()
    {
        // Keyboard.current is null with no keyboard; opening the panel shows and frees the cursor,
        // closing it hides and locks the cursor.
        if (Keyboard.current != null && Keyboard.current.f10Key.wasPressedThisFrame && optionsPanel != null)
        {
            bool newState = !optionsPanel.activeSelf;
            optionsPanel.SetActive(newState);
            Cursor.visible = newState;
            Cursor.lockState = newState ? CursorLockMode.None : CursorLockMode.Locked;
        }

        if (!waitingForDeletionDisconnect)
            return;

        // If the stored world was disposed, Update keeps returning here and no quit happens.
        if (deletionClientWorld == null || !deletionClientWorld.IsCreated)
            return;

        bool isConnected = IsConnected(deletionClientWorld);
        if (wasConnected && !isConnected)
        {
            waitingForDeletionDisconnect = false;
            Debug.Log("[Options] Disconnected after account deletion request.");
            QuitApplication();
        }
    }

    /// <summary>
    /// Connected means at least one entity carries both NetworkId and NetworkStreamConnection; a
    /// null or destroyed world counts as not connected.
    /// </summary>
    private static bool IsConnected(World world)
    {
        if (world == null || !world.IsCreated)
            return false;

        using (var query = world.EntityManager.CreateEntityQuery(
            ComponentType.ReadOnly<NetworkId>(),
            ComponentType.ReadOnly<NetworkStreamConnection>()))
        {
            return !query.IsEmptyIgnoreFilter;
        }
    }

    private void OnDeleteAccount()
    {
        if (deleteConfirmation == null || passwordField == null)
            return;

        // Clears earlier input before showing the dialog, then focuses the field so typing can
        // start at once.
        passwordField.text = "";
        deleteConfirmation.SetActive(true);
        passwordField.Select();
        passwordField.ActivateInputField();
    }

    private void CancelDelete()
    {
        if (passwordField != null)
            passwordField.text = "";

        if (deleteConfirmation != null)
            deleteConfirmation.SetActive(false);
    }

    private void ConfirmDelete()
    {
        if (passwordField == null)
            return;

        string password = passwordField.text;
        if (string.IsNullOrEmpty(password))
        {
            Debug.LogWarning("[Options] Enter your password.");
            return;
        }

        World clientWorld = null;
        // Takes the first created world that reports itself as a client, in World.All order.
        foreach (var world in World.All)
        {
            if (!world.IsCreated || !world.IsClient())
                continue;
            clientWorld = world;
            break;
        }

        if (clientWorld == null || !IsConnected(clientWorld))
        {
            Debug.LogError("[Options] Not connected to server.");
            return;
        }

        // Converts the password to UTF-8 in a fixed 128-byte string; a zero-length result sends
        // nothing.
        var pwBytes = new FixedString128Bytes(password);
        if (pwBytes.Length == 0)
            return;

        var manager = clientWorld.EntityManager;
        var requestEntity = manager.CreateEntity();
        manager.AddComponentData(requestEntity, new DeleteAccountRequestRpc
        {
            Password = new FixedString128Bytes(password)
        });
        // A default SendRpcCommandRequest has no TargetConnection, which Netcode treats as sending
        // to every connection; on a client that is the server connection.
        manager.AddComponentData(requestEntity, default(SendRpcCommandRequest));

        deletionClientWorld = clientWorld;
        wasConnected = true;
        waitingForDeletionDisconnect = true;
        passwordField.text = "";

        // Disabled so the request cannot be sent again while waiting for the disconnect.
        if (confirmDeleteButton != null)
            confirmDeleteButton.interactable = false;

        Debug.Log("[Options] Delete Account RPC sent.");
    }

    /// <summary>
    /// Used by the quit button and after the post-deletion disconnect.
    /// </summary>
    private void QuitApplication()
    {
        Application.Quit();
    }

    private void OnDestroy()
    {
        if (deleteAccountButton != null)
            deleteAccountButton.onClick.RemoveListener(OnDeleteAccount);

        if (confirmDeleteButton != null)
            confirmDeleteButton.onClick.RemoveListener(ConfirmDelete);

        if (cancelDeleteButton != null)
            cancelDeleteButton.onClick.RemoveListener(CancelDelete);

        if (quitButton != null)
            quitButton.onClick.RemoveListener(QuitApplication);
    }
}
