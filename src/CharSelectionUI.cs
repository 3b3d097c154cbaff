/*
 * Runs the character-selection screen and sends the chosen character to the server. Prev/next
 * buttons cycle through the prefab array and show the current one in a CharacterPreview. The join
 * button checks the name and login, then makes a GoInGameRequest RPC entity on the first client
 * world's connection. From then on, Update polls each frame for a JoinSuccessRpc entity, and its
 * arrival swaps the selection canvas for the player canvas. isJoining, _waitingForResponse and the
 * join button's interactable state are set together when a request goes out, and every failure
 * path resets them.
 */
using Isopoh.Cryptography.Argon2;
using TMPro;
using Unity.Burst.Intrinsics;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.PlayerLoop;
using System.Runtime.ConstrainedExecution;

public class CharSelectionUI : MonoBehaviour
{
    [Header("UI References")]
    [SerializeField] private TMP_Text characterNameText;
    [SerializeField] private TMP_InputField playerNameInput;
    [SerializeField] private Button prevButton;
    [SerializeField] private Button nextButton;
    [SerializeField] public Button joinButton;
    [SerializeField] public TextMeshProUGUI errorText;

    [Header("Character Prefabs")]
    [SerializeField] private GameObject[] characterPrefabs;

    [Header("Preview")]
    [SerializeField] public CharacterPreview preview;

    [Header("Canvas")]
    [SerializeField] private GameObject charCanvas;
    [SerializeField] private GameObject playerCanvas;

    /// <summary>
    /// Index of the shown prefab. ShowCharacter keeps it in 0..length-1, and its prefab's name is
    /// sent as VisualName.
    /// </summary>
    private int currentIndex = 0;
    private bool isReady = false;
    /// <summary>
    /// Stops OnJoin from sending a second request while one is outstanding.
    /// </summary>
    public bool isJoining = false;

    /// <summary>
    /// Set from Application.quitting. Once it is true, OnEnable and OnJoin do nothing.
    /// </summary>
    private bool _isQuitting;
    /// <summary>
    /// While true, Update calls CheckJoinResponse every frame.
    /// </summary>
    private bool _waitingForResponse;
    private World _clientWorld;
    private EntityManager _entityManager;

    /// <summary>
    /// If no client world exists yet, _entityManager stays default and SendGoInGameRequestECS looks
    /// for the world again when it runs.
    /// </summary>
    private void Awake()
    {
        _clientWorld = GetClientWorld();
        if (_clientWorld != null)
            _entityManager = _clientWorld.EntityManager;

        if (preview == null)
            preview = GetComponentInChildren<CharacterPreview>();

        Application.quitting += OnApplicationQuitting;
    }

    private void OnApplicationQuitting()
    {
        _isQuitting = true;
    }

    /// <summary>
    /// Takes the first client world, or null when the list is null or empty.
    /// </summary>
    private World GetClientWorld()
    {
        var worlds = ClientServerBootstrap.ClientWorlds;
        if (worlds != null && worlds.Count > 0)
            return worlds[0];
        return null;
    }

    private void Start()
    {
        // In batch mode the component disables itself, so no listeners are attached and Update
        // never polls.
        if (Application.isBatchMode)
        {
            enabled = false;
            return;
        }

        if (prevButton != null)
            prevButton.onClick.AddListener(() => ShowCharacter(currentIndex - 1));

        if (nextButton != null)
            nextButton.onClick.AddListener(() => ShowCharacter(currentIndex + 1));

        if (joinButton != null)
            joinButton.onClick.AddListener(OnJoin);

        if (charCanvas != null) charCanvas.SetActive(true);
        if (playerCanvas != null) playerCanvas.SetActive(false);


    }

    private void OnEnable()
    {
        if (_isQuitting) return;

        // isReady gates ShowCharacter. Clearing _waitingForResponse stops polling for a request
        // made before the last disable, so isJoining and the button are reset with it.
        isReady = true;
        _waitingForResponse = false;
        isJoining = false;
        if (joinButton != null)
            joinButton.interactable = true;

        if (preview != null)
        {
            preview.enabled = true;
            // Each enable resets the selection to the first prefab.
            if (characterPrefabs.Length > 0)
                ShowCharacter(0);
        }
    }

    private void OnDisable()
    {
        // While isReady is false, prev/next clicks are ignored.
        isReady = false;
        if (preview != null)
            preview.ClearPreview();
    }

    private void Update()
    {
        if (_waitingForResponse)
        {
            // A default EntityManager means no world was found, so polling does nothing until a
            // request fills it in.
            if (_entityManager.Equals(default(EntityManager)))
                return;

            CheckJoinResponse();
        }
    }

    /// <summary>
    /// Any exception is only logged, and _waitingForResponse stays set, so the check runs again
    /// next frame.
    /// </summary>
    private void CheckJoinResponse()
    {
        try
        {
            using var query = _entityManager.CreateEntityQuery(typeof(JoinSuccessRpc));

            if (!query.IsEmptyIgnoreFilter)
            {
                // Cleared as soon as any JoinSuccessRpc exists. This entity batch is handled once,
                // not on every frame.
                _waitingForResponse = false;

                var entities = query.ToEntityArray(Allocator.Temp);
                foreach (var entity in entities)
                {
                    if (_entityManager.HasComponent<JoinSuccessRpc>(entity))
                    {
                        Debug.Log("[CharSelectionUI] ✅ Join successful!");
                        HideCharSelection();
                    }
                    // Every matched entity is destroyed, so the same RPC is never seen by a later
                    // poll.
                    _entityManager.DestroyEntity(entity);
                }
                entities.Dispose();

                isJoining = false;
                if (joinButton != null)
                    joinButton.interactable = true;
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError($"[CharSelectionUI] Error: {e.Message}");
        }
    }

    public void ShowCharacter(int index)
    {
        if (!isReady) return;
        if (characterPrefabs.Length == 0) return;

        // Wraps the index in both directions. With 3 prefabs, -1 gives (-1+3)%3 = 2 and 3 gives
        // 6%3 = 0. This only holds for indexes down to -length.
        currentIndex = (index + characterPrefabs.Length) % characterPrefabs.Length;
        var prefab = characterPrefabs[currentIndex];

        if (characterNameText != null)
            characterNameText.text = prefab.name;

        if (preview != null)
            preview.SetCharacter(prefab);
    }

    public void OnJoin()
    {
        if (isJoining) return;
        if (_isQuitting) return;

        if (errorText != null)
            errorText.text = "";

        // The name is lowercased before the empty check, so a name made only of spaces still
        // passes.
        string playerName = playerNameInput.text.ToLowerInvariant();
        string accountId = LoginCache.Username;

        if (string.IsNullOrEmpty(playerName))
        {
            if (errorText != null)
                errorText.text = "Please enter a character name!";
            return;
        }

        if (string.IsNullOrEmpty(accountId))
        {
            if (errorText != null)
                errorText.text = "Not logged in!";
            return;
        }

        // Disabled here and turned back on only by a failure path or by a response in
        // CheckJoinResponse.
        if (joinButton != null)
            joinButton.interactable = false;

        if (errorText != null)
            errorText.text = "Joining game...";



        // ✅ ECS kullan
        SendGoInGameRequestECS(playerName, accountId);
    }

    /// <summary>
    /// The flags are set first. Each exit (no world, default EntityManager, no connection, entity
    /// gone, exception) then undoes them and re-enables the button.
    /// </summary>
    private void SendGoInGameRequestECS(string characterName, string accountId)
    {
        isJoining = true;
        _waitingForResponse = true;

        // Client World kontrol
        if (_clientWorld == null)
        {
            _clientWorld = GetClientWorld();
            if (_clientWorld == null)
            {
                if (errorText != null)
                    errorText.text = "Connection error!";
                if (joinButton != null)
                    joinButton.interactable = true;
                isJoining = false;
                _waitingForResponse = false;
                return;
            }
            _entityManager = _clientWorld.EntityManager;
        }

        if (_entityManager.Equals(default(EntityManager)))
        {
            if (errorText != null)
                errorText.text = "Connection error!";
            if (joinButton != null)
                joinButton.interactable = true;
            isJoining = false;
            _waitingForResponse = false;
            return;
        }

        try
        {
            // NetworkId'si olan entity'yi bul
            using var query = _entityManager.CreateEntityQuery(typeof(NetworkId));

            if (query.IsEmptyIgnoreFilter)
            {
                if (errorText != null)
                    errorText.text = "Connection error!";
                if (joinButton != null)
                    joinButton.interactable = true;
                isJoining = false;
                _waitingForResponse = false;
                return;
            }

            var connectionEntity = query.GetSingletonEntity();

            // Connection valid mi?
            if (!_entityManager.Exists(connectionEntity))
            {
                if (errorText != null)
                    errorText.text = "Connection lost!";
                if (joinButton != null)
                    joinButton.interactable = true;
                isJoining = false;
                _waitingForResponse = false;
                return;
            }

            // The structural changes are recorded and then applied in one Playback on the client
            // world.
            using var ecb = new EntityCommandBuffer(Allocator.Temp);

            // Marks the connection as in game on the client, adding the component only when it is
            // missing.
            if (!_entityManager.HasComponent<NetworkStreamInGame>(connectionEntity))
            {
                ecb.AddComponent<NetworkStreamInGame>(connectionEntity);
            }

            // RPC entity
            var rpcEntity = ecb.CreateEntity();
            // Netcode sends an entity carrying SendRpcCommandRequest and an RPC component to
            // TargetConnection.
            ecb.AddComponent(rpcEntity, new SendRpcCommandRequest
            {
                TargetConnection = connectionEntity
            });
            // Every resource field is sent as zero.
            ecb.AddComponent(rpcEntity, new GoInGameRequest
            {
                VisualName = characterPrefabs[currentIndex].name,
                PlayerName = characterName,
                AccountId = accountId,
                Credits = 0,
                Iron = 0,
                Copper = 0,
                Gold = 0,
                Crystal = 0,
                Diamond = 0,
                Emerald = 0,
                Uranium = 0,
                Titanium = 0
            });
            ecb.Playback(_entityManager);

            Debug.Log($"[CharSelectionUI] 📤 Sent GoInGameRequest for {characterName}");
        }
        catch (System.Exception e)
        {
            Debug.LogError($"[CharSelectionUI] ECS Error: {e.Message}");
            if (errorText != null)
                errorText.text = "Error joining game!";
            isJoining = false;
            _waitingForResponse = false;
            if (joinButton != null)
                joinButton.interactable = true;
        }
    }

    /// <summary>
    /// Switches to the player canvas and clears both request flags, so Update stops polling.
    /// </summary>
    public void HideCharSelection()
    {
        if (charCanvas != null)
            charCanvas.SetActive(false);
        if (playerCanvas != null)
            playerCanvas.SetActive(true);

        isJoining = false;
        _waitingForResponse = false;
    }

    private void OnDestroy()
    {
        // Unsubscribes from the static event so a destroyed instance is not called when the
        // application quits.
        Application.quitting -= OnApplicationQuitting;
        isJoining = false;
        _waitingForResponse = false;
    }
}
