/*
 * Drives the login screen against the first client ECS world: OnLogin writes an AuthCredentials
 * entity, and Update polls each frame for AuthSuccessEvent or AuthFailureEvent entities that other
 * systems produce. A success hides the login canvas, reads the username from the ClientAuthState
 * singleton and starts a coroutine that sends a PlayerExistsRequest RPC, then waits up to five
 * seconds for PlayerExistsCache to be filled. An existing character leads to a GoInGameRequest RPC
 * and the player canvas; otherwise the character canvas is shown. _isProcessing is set for this
 * sequence and blocks both new event handling and new login attempts.
 */
using System.Collections;
using Unity.Entities;
using Unity.Collections;
using Unity.NetCode;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LoginUIBridge : MonoBehaviour
{
    public TMP_InputField user, password;
    /// <summary>
    /// Start shows only loginCanvas; the handlers below switch among the three as the flow
    /// advances, and each access is null-guarded so any canvas may be left unassigned.
    /// </summary>
    public GameObject loginCanvas, charCanvas, playerCanvas;
    public TextMeshProUGUI errorText;

    /// <summary>
    /// Captured once in Awake; if no client world existed then, it stays default and Update,
    /// CheckAuthEvents and OnLogin do nothing.
    /// </summary>
    private EntityManager _entityManager;
    /// <summary>
    /// True from a handled success until the player-exists exchange settles; while set,
    /// CheckAuthEvents ignores auth events and OnLogin returns at once.
    /// </summary>
    private bool _isProcessing = false;
    /// <summary>
    /// Set by the Application.quitting callback so Update stops touching the entity manager once
    /// shutdown begins.
    /// </summary>
    private bool _isQuitting = false;
    private World _clientWorld;
    /// <summary>
    /// Kept so a later success or OnDestroy can stop the running SendPlayerExistsRequest coroutine.
    /// </summary>
    private Coroutine _currentCoroutine;

    void Awake()
    {
        _clientWorld = GetClientWorld();
        if (_clientWorld != null)
        {
            _entityManager = _clientWorld.EntityManager;
        }
        _isQuitting = false;
        Application.quitting += OnApplicationQuitting;
    }

    /// <summary>
    /// Returns the first registered client world, or null when the list is null or empty.
    /// </summary>
    private World GetClientWorld()
    {
        var clientWorlds = ClientServerBootstrap.ClientWorlds;
        if (clientWorlds != null && clientWorlds.Count > 0)
        {
            return clientWorlds[0];
        }
        return null;
    }

    void OnApplicationQuitting()
    {
        _isQuitting = true;
    }

    void Start()
    {
        // Headless runs show no UI, so the component disables itself, which also stops Update from
        // polling.
        if (Application.isBatchMode)
        {
            enabled = false;
            return;
        }

        if (loginCanvas != null) loginCanvas.SetActive(true);
        if (charCanvas != null) charCanvas.SetActive(false);
        if (playerCanvas != null) playerCanvas.SetActive(false);
        if (errorText != null) errorText.text = "";
        _isProcessing = false;
    }

    void Update()
    {
        if (_isQuitting) return;
        // Equality with default detects an EntityManager that Awake never assigned.
        if (_entityManager.Equals(default(EntityManager))) return;
        
        CheckAuthEvents();
    }

    void CheckAuthEvents()
    {
        if (_entityManager.Equals(default(EntityManager))) return;

        // Success is checked before failure, and handling a success returns and sets
        // _isProcessing, so failure events in the same frame are skipped then and on later frames
        // until the flag clears.
        using (var successQuery = _entityManager.CreateEntityQuery(typeof(AuthSuccessEvent)))
        {
            if (!successQuery.IsEmptyIgnoreFilter && !_isProcessing)
            {
                // Every success entity is destroyed, so several in one frame still cause only one
                // HandleLoginSuccess call.
                using (var entities = successQuery.ToEntityArray(Allocator.Temp))
                {
                    foreach (var entity in entities)
                        _entityManager.DestroyEntity(entity);
                    
                    HandleLoginSuccess();
                    return;
                }
            }
        }

        using (var failQuery = _entityManager.CreateEntityQuery(typeof(AuthFailureEvent)))
        {
            if (!failQuery.IsEmptyIgnoreFilter && !_isProcessing)
            {
                using (var entities = failQuery.ToEntityArray(Allocator.Temp))
                {
                    // Unlike success, each failure entity calls HandleLoginFailed, so with two in
                    // one frame the last message stays on screen; each entity is destroyed either
                    // way.
                    foreach (var entity in entities)
                    {
                        if (_entityManager.HasComponent<AuthFailureEvent>(entity))
                        {
                            AuthFailureEvent failure = _entityManager.GetComponentData<AuthFailureEvent>(entity);
                            HandleLoginFailed(failure.ErrorMessage.ToString());
                        }
                        _entityManager.DestroyEntity(entity);
                    }
                    return;
                }
            }
        }
    }

    void HandleLoginSuccess()
    {
        _isProcessing = true;

        if (loginCanvas != null) loginCanvas.SetActive(false);
        if (errorText != null) errorText.text = "";

        // Stays empty if no ClientAuthState exists; SendPlayerExistsRequest then reopens the login
        // canvas. GetSingleton needs exactly one match, and IsEmptyIgnoreFilter only rules out
        // zero.
        string username = "";
        if (!_entityManager.Equals(default(EntityManager)))
        {
            using (var query = _entityManager.CreateEntityQuery(typeof(ClientAuthState)))
            {
                if (!query.IsEmptyIgnoreFilter)
                {
                    ClientAuthState state = query.GetSingleton<ClientAuthState>();
                    username = state.Username.ToString();
                }
            }
        }

        // Publishes the confirmed username to the static caches and marks the session logged in
        // before the RPC exchange starts.
        LoginCache.Username = username;
        LoginCache.AwaitingSalt = false;
        LoginSession.IsLoggedIn = true;

        // Stop any existing coroutine and start new one
        if (_currentCoroutine != null)
            StopCoroutine(_currentCoroutine);
        _currentCoroutine = StartCoroutine(SendPlayerExistsRequest(username));
    }

    /// <summary>
    /// Clears every LoginCache credential, returns the canvases to their Start layout with the
    /// error shown, and clears _isProcessing so another attempt is accepted.
    /// </summary>
    void HandleLoginFailed(string error)
    {
        _isProcessing = false;
        if (errorText != null) errorText.text = error;
        LoginCache.Username = "";
        LoginCache.Password = "";
        LoginCache.Salt = "";
        LoginCache.AwaitingSalt = false;
        LoginSession.IsLoggedIn = false;

        if (loginCanvas != null) loginCanvas.SetActive(true);
        if (charCanvas != null) charCanvas.SetActive(false);
        if (playerCanvas != null) playerCanvas.SetActive(false);
    }

    IEnumerator SendPlayerExistsRequest(string accountId)
    {
        // Guard against empty accountId
        if (string.IsNullOrEmpty(accountId))
        {
            if (loginCanvas != null) loginCanvas.SetActive(true);
            _isProcessing = false;
            yield break;
        }

        // WaitForSeconds counts scaled time, so this pause lasts 0.1 seconds of game time before
        // the world is looked up again.
        yield return new WaitForSeconds(0.1f);

        // Get fresh client world
        World clientWorld = GetClientWorld();
        if (clientWorld == null)
        {
            _isProcessing = false;
            yield break;
        }

        EntityManager manager = clientWorld.EntityManager;
        if (manager.Equals(default(EntityManager)))
        {
            _isProcessing = false;
            yield break;
        }

        // A NetworkId on the connection entity means the server has assigned an id; an empty query
        // means no usable connection, and GetSingletonEntity then expects exactly one.
        using (var connectionQuery = manager.CreateEntityQuery(typeof(NetworkId)))
        {
            if (connectionQuery.IsEmptyIgnoreFilter)
            {
                if (loginCanvas != null) loginCanvas.SetActive(true);
                _isProcessing = false;
                yield break;
            }

            Entity connectionEntity = connectionQuery.GetSingletonEntity();
            // NetworkStreamInGame marks the connection as in game, which Netcode for Entities
            // requires before ghost data flows; the check avoids adding it twice.
            if (!manager.HasComponent<NetworkStreamInGame>(connectionEntity))
                manager.AddComponent<NetworkStreamInGame>(connectionEntity);

            Entity reqEntity = manager.CreateEntity();
            // An entity holding SendRpcCommandRequest plus an RPC component is sent by Netcode to
            // TargetConnection and then consumed.
            manager.AddComponentData(reqEntity, new SendRpcCommandRequest { TargetConnection = connectionEntity });
            manager.AddComponentData(reqEntity, new PlayerExistsRequest { AccountId = accountId });
        }

        // Add timeout so we don't block forever
        PlayerExistsCache.HasResponse = false;
        // timer sums Time.deltaTime once per frame, so the wait ends after about five seconds of
        // scaled time, roughly 300 frames at 60 fps, unless HasResponse is set first by whatever
        // handles the reply.
        float timer = 0f;
        
        while (!PlayerExistsCache.HasResponse && timer < 5f)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        // A timeout is treated like a missing character: the creation canvas is offered.
        if (!PlayerExistsCache.HasResponse)
        {
            // Timeout or no response - show char creation
            if (charCanvas != null) charCanvas.SetActive(true);
            _isProcessing = false;
            yield break;
        }

        if (PlayerExistsCache.Exists)
        {
            SendGoInGameRequest(
                PlayerExistsCache.CharacterName,
                accountId,
                PlayerExistsCache.VisualName);
        }
        else
        {
            if (charCanvas != null) charCanvas.SetActive(true);
            _isProcessing = false;
        }
    }

    /// <summary>
    /// Sends the character name, account id, visual name, credits and the eight resource amounts
    /// read straight from PlayerExistsCache, then swaps the character canvas for the player canvas.
    /// With no client world or connection it returns before any UI change, leaving _isProcessing as
    /// it was.
    /// </summary>
    void SendGoInGameRequest(string characterName, string accountId, string visualName)
    {
        World clientWorld = GetClientWorld();
        if (clientWorld == null)
            return;

        EntityManager manager = clientWorld.EntityManager;
        if (manager.Equals(default(EntityManager)))
            return;

        using (var connectionQuery = manager.CreateEntityQuery(typeof(NetworkId)))
        {
            if (connectionQuery.IsEmptyIgnoreFilter)
                return;

            Entity connectionEntity = connectionQuery.GetSingletonEntity();
            Entity reqEntity = manager.CreateEntity();

            manager.AddComponentData(reqEntity,
                new SendRpcCommandRequest { TargetConnection = connectionEntity });

            manager.AddComponentData(reqEntity, new GoInGameRequest
            {
                VisualName = visualName,
                PlayerName = characterName,
                AccountId = accountId,
                Credits = PlayerExistsCache.Credits,
                Iron = PlayerExistsCache.Iron,
                Copper = PlayerExistsCache.Copper,
                Gold = PlayerExistsCache.Gold,
                Crystal = PlayerExistsCache.Crystal,
                Diamond = PlayerExistsCache.Diamond,
                Emerald = PlayerExistsCache.Emerald,
                Uranium = PlayerExistsCache.Uranium,
                Titanium = PlayerExistsCache.Titanium
            });
        }

        if (charCanvas != null)
            charCanvas.SetActive(false);
        if (playerCanvas != null)
            playerCanvas.SetActive(true);

        _isProcessing = false;
    }

    /// <summary>
    /// Application.Quit has no effect in the editor, so the log line is the only visible sign
    /// there.
    /// </summary>
    public void OnQuit()
    {
        Debug.Log("[LoginUI] Quit requested.");
        Application.Quit();
    }

    /// <summary>
    /// Ignored while a success is being processed; empty fields show a prompt and send nothing.
    /// </summary>
    public void OnLogin()
    {
        if (_isProcessing) return;
        
        if (string.IsNullOrEmpty(user.text) || string.IsNullOrEmpty(password.text))
        {
            if (errorText != null) errorText.text = "Please enter username and password";
            return;
        }

        if (errorText != null) errorText.text = "Logging in...";

        // Lowercased with invariant culture, so "Alice" and "ALICE" send the same name; the
        // password is passed unchanged.
        string cleanUser = user.text.ToLowerInvariant();
        string inputPassword = password.text;
        LoginCache.Username = cleanUser;
        LoginCache.Password = inputPassword;
        LoginCache.Salt = "";
        LoginCache.AwaitingSalt = false;

        // Earlier ClientAuthState and AuthCredentials singletons are destroyed first, so
        // afterwards exactly one AuthCredentials entity exists with the new values and no old auth
        // state remains.
        if (!_entityManager.Equals(default(EntityManager)))
        {
            using (var query = _entityManager.CreateEntityQuery(typeof(ClientAuthState)))
            {
                if (!query.IsEmptyIgnoreFilter)
                {
                    Entity authStateEntity = query.GetSingletonEntity();
                    _entityManager.DestroyEntity(authStateEntity);
                }
            }

            using (var query = _entityManager.CreateEntityQuery(typeof(AuthCredentials)))
            {
                if (!query.IsEmptyIgnoreFilter)
                {
                    Entity credEntity = query.GetSingletonEntity();
                    _entityManager.DestroyEntity(credEntity);
                }
            }

            // Nothing in this class reads AuthCredentials back; the outcome arrives as an
            // AuthSuccessEvent or AuthFailureEvent that Update polls for.
            var authEntity = _entityManager.CreateEntity();
            _entityManager.AddComponentData(authEntity, new AuthCredentials
            {
                Username = cleanUser,
                Password = inputPassword
            });
        }
    }

    void OnDestroy()
    {
        // Unsubscribes the static event so a destroyed component is not called at shutdown.
        Application.quitting -= OnApplicationQuitting;
        _isProcessing = false;
        if (_currentCoroutine != null)
            StopCoroutine(_currentCoroutine);
    }
}
