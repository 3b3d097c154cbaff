/*
 * Drives a ship-trader window on the client. OpenPanel stores the trader, shows credits and opens
 * the Buy tab, and each tab rebuilds its list from prefabs. Buy listings come from ShipDatabase,
 * while Sell and Recall listings come from ShipClientSystem after a RequestShipDataRpc is queued
 * and a 0.3 s coroutine wait. A listing button fills the shared transaction panel and sets
 * selectedShip, selectedPrice and isBuyMode, which ConfirmTransaction reads to send a purchase or
 * sell RPC through the client world's EntityManager. Recall sends its RPC straight from the
 * listing button, and after a trade every list is refreshed at once and again 0.5 s later.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using Unity.Entities;
using Unity.Transforms;
using Unity.NetCode;
using Unity.Mathematics;
using Unity.Collections;

/// <summary>
/// Entity access goes through the client world cached in cachedClientWorld. Each method that reads
/// or writes entities reaches it through GetEntityManager and returns early when no world is found.
/// </summary>
public class ShipTradingUI : MonoBehaviour
{
    [Header("Main Panel")]
    public GameObject shipTradingPanel;
    public Button closeButton;
    public TMP_Text titleText;
    public TMP_Text creditsText;

    [Header("Tab Buttons")]
    public Button buyTabButton;
    public Button sellTabButton;
    public Button recallTabButton;
    public GameObject buyTabHighlight;
    public GameObject sellTabHighlight;
    public GameObject recallTabHighlight;

    [Header("Content Panels")]
    public GameObject buyPanel;
    public GameObject sellPanel;
    public GameObject recallPanel;

    [Header("Ship List (Buy Tab)")]
    public Transform shipListContent;
    public GameObject shipListingPrefab;

    [Header("Player Ships List (Sell Tab)")]
    public Transform playerShipListContent;
    /// <summary>
    /// Sell listings look for ShipName, ShipClass, ShipStats, ShipIcon, PriceAmount and SellButton
    /// children.
    /// </summary>
    public GameObject playerShipListingPrefab;

    [Header("Recall List")]
    public Transform recallListContent;
    /// <summary>
    /// Recall listings look for ShipName, ShipClass, ShipIcon and RecallButton children; there is
    /// no price.
    /// </summary>
    public GameObject recallListingPrefab;

    [Header("Transaction Panel")]
    public GameObject transactionPanel;
    public TMP_Text transactionShipName;
    public Image transactionShipIcon;
    public TMP_Text transactionShipStats;
    public TMP_Text transactionPriceText;
    public Button confirmButton;
    public Button cancelButton;

    private NPCInteract currentTrader;
    /// <summary>
    /// The ship and price picked by the last Open*Transaction call. ConfirmTransaction and
    /// CheckShipCountThenBuy read them, and closing the panel does not clear them.
    /// </summary>
    private ShipDefinition selectedShip;
    private float selectedPrice;
    /// <summary>
    /// True from a Confirm press that found no ship data until CheckShipCountThenBuy resumes. While
    /// it is set, further buy presses are ignored.
    /// </summary>
    private bool isBuyCheckPending = false;
    private World cachedClientWorld;
    private bool isClientWorldCached = false;

    void Start()
    {
        // In a batch-mode (headless) process the component disables itself before wiring any
        // button, so no UI or world lookup happens.
        if (Application.isBatchMode)
        {
            enabled = false;
            return;
        }

        // This is an early attempt only; GetEntityManager searches again later if no client world
        // existed yet at Start.
        FindClientWorld();

        if (closeButton != null)
            closeButton.onClick.AddListener(ClosePanel);
        if (buyTabButton != null)
            buyTabButton.onClick.AddListener(() => SwitchToBuyTab());
        if (sellTabButton != null)
            sellTabButton.onClick.AddListener(() => SwitchToSellTab());
        if (recallTabButton != null)
            recallTabButton.onClick.AddListener(() => SwitchToRecallTab());
        if (confirmButton != null)
            confirmButton.onClick.AddListener(ConfirmTransaction);
        if (cancelButton != null)
            cancelButton.onClick.AddListener(CloseTransactionPanel);

        // Both panels start hidden, and OpenPanel is what shows the main window.
        if (shipTradingPanel != null)
            shipTradingPanel.SetActive(false);
        if (transactionPanel != null)
            transactionPanel.SetActive(false);
    }

    // Turning the object off stops a delayed buy check, so Confirm may start one again.
    void OnDisable()
    {
        isBuyCheckPending = false;
    }

    private void FindClientWorld()
    {
        // The cache counts only while the stored World reference is non-null; otherwise the search
        // runs again.
        if (isClientWorldCached && cachedClientWorld != null)
            return;

        // Lookup order is the first entry of ClientServerBootstrap.ClientWorlds, then the first
        // world in World.All whose name contains "Client" but not "Server". For example, a world
        // named "ClientServerWorld" is skipped by the name test.
        if (ClientServerBootstrap.ClientWorlds != null && ClientServerBootstrap.ClientWorlds.Count > 0)
        {
            cachedClientWorld = ClientServerBootstrap.ClientWorlds[0];
            if (cachedClientWorld != null)
            {
                isClientWorldCached = true;
                Debug.Log($"✅ [ShipTradingUI] ClientWorld found: {cachedClientWorld.Name}");
                return;
            }
        }

        foreach (var world in World.All)
        {
            if (world.Name.Contains("Client") && !world.Name.Contains("Server"))
            {
                cachedClientWorld = world;
                isClientWorldCached = true;
                Debug.Log($"✅ [ShipTradingUI] ClientWorld found by name: {world.Name}");
                return;
            }
        }

        // Nothing is cached on failure, so the next GetEntityManager call repeats the search.
        Debug.LogWarning($"⚠️ [ShipTradingUI] No ClientWorld found!");
    }

    private bool IsEntityManagerValid(EntityManager em)
    {
        // EntityManager is a struct. Its default value has no world behind it, and this class uses
        // default to mean "no client world".
        return em != default;
    }

    private EntityManager GetEntityManager()
    {
        // Returns default(EntityManager) when no client world can be found, and callers test that
        // with IsEntityManagerValid.
        if (!isClientWorldCached || cachedClientWorld == null)
        {
            FindClientWorld();
            if (!isClientWorldCached || cachedClientWorld == null)
                return default;
        }
        return cachedClientWorld.EntityManager;
    }

    private Entity GetLocalPlayerEntity()
    {
        var em = GetEntityManager();
        if (!IsEntityManagerValid(em)) return Entity.Null;

        // The connection entity's NetworkId identifies this client. Without a connection entity,
        // no player can be matched and Entity.Null is returned.
        var networkIdQuery = em.CreateEntityQuery(typeof(NetworkId));
        if (networkIdQuery.IsEmptyIgnoreFilter)
        {
            networkIdQuery.Dispose();
            return Entity.Null;
        }

        // Example: a value of 2 means only ghosts whose GhostOwner.NetworkId is 2 are candidates
        // below.
        int localNetworkId = networkIdQuery.GetSingleton<NetworkId>().Value;
        networkIdQuery.Dispose();

        // Candidates are entities with GhostOwner and LocalTransform. The first pass prefers an
        // owned entity that also has CharacterSelectionData, and the second pass falls back to the
        // first owned entity of any kind.
        var query = em.CreateEntityQuery(typeof(GhostOwner), typeof(LocalTransform));
        var playerEntities = query.ToEntityArray(Allocator.Temp);
        var ghostOwners = query.ToComponentDataArray<GhostOwner>(Allocator.Temp);

        Entity localPlayerEntity = Entity.Null;
        for (int i = 0; i < playerEntities.Length; i++)
        {
            if (ghostOwners[i].NetworkId == localNetworkId && em.HasComponent<CharacterSelectionData>(playerEntities[i]))
            {
                localPlayerEntity = playerEntities[i];
                break;
            }
        }

        if (localPlayerEntity == Entity.Null)
        {
            for (int i = 0; i < playerEntities.Length; i++)
            {
                if (ghostOwners[i].NetworkId == localNetworkId)
                {
                    localPlayerEntity = playerEntities[i];
                    break;
                }
            }
        }

        // The temp arrays and the query are disposed on the path that created them; the early
        // return above disposes its own query.
        playerEntities.Dispose();
        ghostOwners.Dispose();
        query.Dispose();
        return localPlayerEntity;
    }

    // ✅ Helper method to get ShipClientSystem
    private ShipClientSystem GetShipClientSystem()
    {
        var em = GetEntityManager();
        if (!IsEntityManagerValid(em)) return null;
        
        var world = em.World;
        if (world == null) return null;
        
        // GetExistingSystemManaged returns null when the system does not exist in that world, and
        // callers treat null as "no data".
        return world.GetExistingSystemManaged<ShipClientSystem>();
    }

    // ✅ Request ship data from server
    private void RequestShipDataFromServer()
    {
        // Only queues the request. The Load*AfterDelay coroutines read ShipClientSystem later, and
        // this method does not wait for any reply.
        var playerEntity = GetLocalPlayerEntity();
        if (playerEntity == Entity.Null)
        {
            Debug.LogError("❌ [ShipTradingUI] Cannot request data - no player entity!");
            return;
        }

        var clientEm = GetEntityManager();
        if (!IsEntityManagerValid(clientEm)) return;

        // An entity carrying SendRpcCommandRequest plus an RPC component is how NetCode queues an
        // RPC. With no TargetConnection set, a client sends it to the server.
        Entity rpcEntity = clientEm.CreateEntity();
        clientEm.AddComponent<SendRpcCommandRequest>(rpcEntity);
        clientEm.AddComponentData(rpcEntity, new RequestShipDataRpc
        {
            PlayerEntity = playerEntity
        });

        Debug.Log($"[ShipTradingUI] 📤 Requested ship data from server");
    }

    public void OpenPanel(string npcName, string welcomeMessage, NPCInteract trader)
    {
        currentTrader = trader;

        if (titleText != null)
            titleText.text = $"{npcName} - {welcomeMessage}";

        // Credits are read before the Buy tab is shown. If no player entity exists yet, the
        // credits label keeps its previous text.
        UpdateCreditsDisplay();
        SwitchToBuyTab();

        if (shipTradingPanel != null)
            shipTradingPanel.SetActive(true);

        // The cursor is unlocked and shown so the lists can be clicked. ClosePanel hides it again
        // but does not change lockState.
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public void ClosePanel()
    {
        if (shipTradingPanel != null)
            shipTradingPanel.SetActive(false);

        CloseTransactionPanel();

        Cursor.visible = false;
        // ClosePanel resets Time.timeScale to 1 even though OpenPanel leaves it unchanged.
        Time.timeScale = 1f;
    }

    private void SwitchToBuyTab()
    {
        // ConfirmTransaction branches on this flag. The open transaction methods set it again, and
        // a tab switch closes an open transaction, so Confirm never acts in the other tab's mode.
        isBuyMode = true;
        CloseTransactionPanel();

        if (buyTabHighlight != null) buyTabHighlight.SetActive(true);
        if (sellTabHighlight != null) sellTabHighlight.SetActive(false);
        if (recallTabHighlight != null) recallTabHighlight.SetActive(false);

        if (buyPanel != null) buyPanel.SetActive(true);
        if (sellPanel != null) sellPanel.SetActive(false);
        if (recallPanel != null) recallPanel.SetActive(false);

        // Each switch rebuilds the list, discarding the old listings together with their button
        // listeners.
        RefreshBuyList();
    }

    private void SwitchToSellTab()
    {
        isBuyMode = false;
        CloseTransactionPanel();

        if (buyTabHighlight != null) buyTabHighlight.SetActive(false);
        if (sellTabHighlight != null) sellTabHighlight.SetActive(true);
        if (recallTabHighlight != null) recallTabHighlight.SetActive(false);

        if (buyPanel != null) buyPanel.SetActive(false);
        if (sellPanel != null) sellPanel.SetActive(true);
        if (recallPanel != null) recallPanel.SetActive(false);

        // Sell and Recall refreshes each queue a server request and start a coroutine. Switching
        // tabs quickly can therefore leave several coroutines that each clear and refill their
        // list when they finish.
        RefreshSellList();
    }

    private void SwitchToRecallTab()
    {
        isBuyMode = false;
        CloseTransactionPanel();

        if (buyTabHighlight != null) buyTabHighlight.SetActive(false);
        if (sellTabHighlight != null) sellTabHighlight.SetActive(false);
        if (recallTabHighlight != null) recallTabHighlight.SetActive(true);

        if (buyPanel != null) buyPanel.SetActive(false);
        if (sellPanel != null) sellPanel.SetActive(false);
        if (recallPanel != null) recallPanel.SetActive(true);

        RefreshRecallList();
    }

    public void RefreshBuyList()
    {
        // Old listings are destroyed before the database check, so a missing ShipDatabase leaves
        // the list empty. Destroy takes effect at the end of the frame, so old children still
        // exist while new ones are added.
        foreach (Transform child in shipListContent)
            Destroy(child.gameObject);

        if (ShipDatabase.Instance == null) return;

        var availableShips = ShipDatabase.Instance.GetAvailableShips();
        foreach (var ship in availableShips)
        {
            // A missing prefab ends the method at the first ship, before any listing is created.
            if (shipListingPrefab == null) return;
            GameObject listing = Instantiate(shipListingPrefab, shipListContent);

            var nameText = listing.transform.Find("ShipName")?.GetComponent<TMP_Text>();
            if (nameText != null) nameText.text = ship.shipName;

            var classText = listing.transform.Find("ShipClass")?.GetComponent<TMP_Text>();
            if (classText != null) classText.text = ship.shipClass.ToString();

            var priceText = listing.transform.Find("PriceAmount")?.GetComponent<TMP_Text>();
            if (priceText != null) priceText.text = ship.buyPrice.ToString();

            var shipIcon = listing.transform.Find("ShipIcon")?.GetComponent<Image>();
            if (shipIcon != null && ship.shipIcon != null)
                shipIcon.sprite = ship.shipIcon;

            var buyButton = listing.transform.Find("BuyButton")?.GetComponent<Button>();
            if (buyButton != null)
                buyButton.onClick.AddListener(() => OpenBuyTransaction(ship, ship.buyPrice));
        }
    }

    public void RefreshSellList()
    {
        Debug.Log($"🔄 [ShipTradingUI] RefreshSellList() called");

        // Clears right away so stale entries disappear during the wait. The coroutine clears the
        // list again before filling it.
        foreach (Transform child in playerShipListContent)
            Destroy(child.gameObject);

        // Request fresh data first
        RequestShipDataFromServer();
        
        // Wait 0.3 seconds to ensure response comes back
        StartCoroutine(LoadSellListAfterDelay(0.3f));
    }

    /// <summary>
    /// The reply is not awaited; after the delay the coroutine reads whatever ShipClientSystem
    /// holds. Without data it shows "Loading ships..." and does not retry on its own.
    /// </summary>
    private System.Collections.IEnumerator LoadSellListAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        foreach (Transform child in playerShipListContent)
            Destroy(child.gameObject);

        var shipSystem = GetShipClientSystem();
        bool hasData = shipSystem != null && shipSystem.HasData();

        Debug.Log($"🔄 [ShipTradingUI] After delay - HasData: {hasData}");

        if (!hasData)
        {
            Debug.LogWarning("⚠️ [ShipTradingUI] No ship data received after delay!");
            ShowEmptyMessageInSell("Loading ships...");
            yield break;
        }

        var entity = GetLocalPlayerEntity();
        if (entity == Entity.Null)
        {
            Debug.LogError("❌ [ShipTradingUI] No player entity!");
            ShowEmptyMessageInSell("No player found");
            yield break;
        }

        // ShipDatabase is only checked for presence here. Definitions come from
        // shipSystem.GetShipDefinition.
        if (ShipDatabase.Instance == null)
        {
            Debug.LogError("❌ [ShipTradingUI] ShipDatabase not found!");
            ShowEmptyMessageInSell("ShipDatabase missing");
            yield break;
        }

        // Get active ship ID
        string activeShipID = shipSystem.GetActiveShipID();
        
        Debug.Log($"[ShipTradingUI] ===== RefreshSellList DEBUG =====");
        Debug.Log($"[ShipTradingUI] 📊 shipIDs from server: [{string.Join(", ", shipSystem.GetShipIDs())}]");
        Debug.Log($"[ShipTradingUI] 📊 recallableShips: [{string.Join(", ", shipSystem.GetRecallableShips())}]");
        Debug.Log($"[ShipTradingUI] 📊 ActiveShipID: '{activeShipID}'");
        Debug.Log($"[ShipTradingUI] 📊 recallableCount: {shipSystem.GetRecallableShipCount()}");
        Debug.Log($"[ShipTradingUI] =====================================");

        // displayedShipIDs prevents duplicates. The active ship is listed first, and every later
        // ID already shown is skipped. For example, active "A" with recallable [A, B, B] gives two
        // listings, A then B.
        int ownedCount = 0;
        HashSet<string> displayedShipIDs = new HashSet<string>();

        // Display ACTIVE ship (only one)
        if (!string.IsNullOrEmpty(activeShipID))
        {
            // An ID with no definition is left out without a message and does not count toward
            // ownedCount.
            var ship = shipSystem.GetShipDefinition(activeShipID);
            if (ship != null)
            {
                GameObject listing = Instantiate(playerShipListingPrefab, playerShipListContent);

                var nameText = listing.transform.Find("ShipName")?.GetComponent<TMP_Text>();
                if (nameText != null) nameText.text = ship.shipName;

                var classText = listing.transform.Find("ShipClass")?.GetComponent<TMP_Text>();
                if (classText != null) classText.text = ship.shipClass.ToString();

                var statsText = listing.transform.Find("ShipStats")?.GetComponent<TMP_Text>();
                if (statsText != null) statsText.text = $"Health: {ship.maxHealth} | Speed: {ship.maxSpeed}";

                var shipIcon = listing.transform.Find("ShipIcon")?.GetComponent<Image>();
                if (shipIcon != null && ship.shipIcon != null)
                    shipIcon.sprite = ship.shipIcon;

                var priceText = listing.transform.Find("PriceAmount")?.GetComponent<TMP_Text>();
                if (priceText != null) priceText.text = ship.sellPrice.ToString();

                var sellButton = listing.transform.Find("SellButton")?.GetComponent<Button>();
                if (sellButton != null)
                {
                    // RemoveAllListeners drops script-added listeners before the one sell handler
                    // is attached. Listeners set on the prefab in the Inspector are not affected.
                    sellButton.onClick.RemoveAllListeners();
                    // The shown and passed price is the definition's sellPrice. The sell RPC
                    // itself sends only the ship ID.
                    sellButton.onClick.AddListener(() => OpenSellTransaction(ship, ship.sellPrice));
                }

                Debug.Log($"[ShipTradingUI] ✅ Showing active ship in SELL: {ship.shipName} (ID: {activeShipID})");
                ownedCount++;
                displayedShipIDs.Add(activeShipID);
            }
        }
        
        // ✅ Display RECALLABLE ships (same list as Recall tab)
        string[] recallIDs = shipSystem.GetRecallableShips();
        foreach (var shipID in recallIDs)
        {
            // ✅ Skip if this ship is already displayed (active ship might also be in recallable)
            if (displayedShipIDs.Contains(shipID))
            {
                Debug.Log($"[ShipTradingUI] ⏭️ Skipping {shipID} - already displayed (active ship)");
                continue;
            }

            var ship = shipSystem.GetShipDefinition(shipID);
            // Unknown recallable IDs are skipped and not counted, like the active ship case above.
            if (ship == null) continue;

            GameObject listing = Instantiate(playerShipListingPrefab, playerShipListContent);

            var nameText = listing.transform.Find("ShipName")?.GetComponent<TMP_Text>();
            if (nameText != null) nameText.text = ship.shipName;

            var classText = listing.transform.Find("ShipClass")?.GetComponent<TMP_Text>();
            if (classText != null) classText.text = ship.shipClass.ToString();

            var statsText = listing.transform.Find("ShipStats")?.GetComponent<TMP_Text>();
            if (statsText != null) statsText.text = $"Health: {ship.maxHealth} | Speed: {ship.maxSpeed}";

            var shipIcon = listing.transform.Find("ShipIcon")?.GetComponent<Image>();
            if (shipIcon != null && ship.shipIcon != null)
                shipIcon.sprite = ship.shipIcon;

            var priceText = listing.transform.Find("PriceAmount")?.GetComponent<TMP_Text>();
            if (priceText != null) priceText.text = ship.sellPrice.ToString();

            var sellButton = listing.transform.Find("SellButton")?.GetComponent<Button>();
            if (sellButton != null)
            {
                sellButton.onClick.RemoveAllListeners();
                sellButton.onClick.AddListener(() => OpenSellTransaction(ship, ship.sellPrice));
            }

            Debug.Log($"[ShipTradingUI] ✅ Showing recallable ship in SELL: {ship.shipName} (ID: {shipID})");
            ownedCount++;
            displayedShipIDs.Add(shipID);
        }

        Debug.Log($"[ShipTradingUI] 🔄 RefreshSellList() done - {ownedCount} ships displayed");
        
        // With nothing listed, the coroutine shows a message and stops before the credits read.
        if (ownedCount == 0)
        {
            Debug.Log("[ShipTradingUI] ℹ️ Player has no ships to sell.");
            ShowEmptyMessageInSell("No ships to sell");
            yield break;
        }

        // Credits are read here only for the log line. The on-screen label is updated by
        // UpdateCreditsDisplay.
        float credits = 0;
        if (IsEntityManagerValid(GetEntityManager()) && GetEntityManager().HasComponent<PlayerInventoryData>(entity))
        {
            credits = GetEntityManager().GetComponentData<PlayerInventoryData>(entity).Credits;
        }
        Debug.Log($"[ShipTradingUI] 🔄 RefreshSellList() done - {ownedCount} ships, credits: {credits}");
    }

    public void RefreshRecallList()
    {
        Debug.Log($"🔄 [ShipTradingUI] RefreshRecallList() called");

        foreach (Transform child in recallListContent)
            Destroy(child.gameObject);

        // Follows the same request-then-wait pattern as RefreshSellList, with its own 0.3 s
        // coroutine.
        RequestShipDataFromServer();
        StartCoroutine(LoadRecallListAfterDelay(0.3f));
    }

    private System.Collections.IEnumerator LoadRecallListAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        foreach (Transform child in recallListContent)
            Destroy(child.gameObject);

        var shipSystem = GetShipClientSystem();
        bool hasData = shipSystem != null && shipSystem.HasData();

        Debug.Log($"🔄 [ShipTradingUI] After delay - HasData: {hasData}");

        if (!hasData)
        {
            Debug.LogWarning("⚠️ [ShipTradingUI] No ship data received after delay!");
            ShowEmptyMessage("Loading ships...");
            yield break;
        }

        var playerEntity = GetLocalPlayerEntity();
        if (playerEntity == Entity.Null)
        {
            Debug.LogError("❌ [ShipTradingUI] No player entity!");
            ShowEmptyMessage("No player found");
            yield break;
        }

        if (ShipDatabase.Instance == null)
        {
            Debug.LogError("❌ [ShipTradingUI] ShipDatabase not found!");
            ShowEmptyMessage("ShipDatabase missing");
            yield break;
        }

        // Unlike Sell, the active ship is not added here; only IDs from GetRecallableShips are
        // listed.
        string[] recallIDs = shipSystem.GetRecallableShips();
        bool hasRecallable = recallIDs.Length > 0;

        Debug.Log($"[ShipTradingUI] ===== RecallableShips DEBUG =====");
        Debug.Log($"[ShipTradingUI] 📊 RecallableShips count: {recallIDs.Length}");
        for (int i = 0; i < recallIDs.Length; i++)
        {
            Debug.Log($"[ShipTradingUI] 📊 Recallable[{i}]: '{recallIDs[i]}'");
        }
        Debug.Log($"[ShipTradingUI] ===============================");

        int recallableCount = 0;

        // Show recallable ships only
        if (hasRecallable)
        {
            foreach (var shipID in recallIDs)
            {
                Debug.Log($"[ShipTradingUI] 🔍 Processing recallable ship: '{shipID}'");
                var ship = shipSystem.GetShipDefinition(shipID);
                // IDs with no definition are skipped and not counted, so a list of only unknown
                // IDs ends with "No ships to recall".
                if (ship == null)
                {
                    Debug.LogWarning($"⚠️ [ShipTradingUI] Recall ship DATABASE: {shipID}");
                    continue;
                }

                Debug.Log($"✅ [ShipTradingUI] Recall ship FOUND: {ship.shipName} ({shipID})");

                GameObject listing = Instantiate(recallListingPrefab, recallListContent);

                var nameText = listing.transform.Find("ShipName")?.GetComponent<TMP_Text>();
                if (nameText != null) nameText.text = ship.shipName;

                var classText = listing.transform.Find("ShipClass")?.GetComponent<TMP_Text>();
                if (classText != null) classText.text = ship.shipClass.ToString();

                var shipIcon = listing.transform.Find("ShipIcon")?.GetComponent<Image>();
                if (shipIcon != null && ship.shipIcon != null)
                    shipIcon.sprite = ship.shipIcon;

                // The copy is what the listener captures. RequestRecall resolves the player entity
                // when the button is clicked, not when the list is built.
                string capturedShipID = shipID;
                var recallButton = listing.transform.Find("RecallButton")?.GetComponent<Button>();
                if (recallButton != null)
                {
                    Debug.Log($"🔧 [ShipTradingUI] CLEARING RecallButton listeners for {shipID}");
                    recallButton.onClick.RemoveAllListeners();
                    recallButton.onClick.AddListener(() => RequestRecall(capturedShipID));
                }

                recallableCount++;
                Debug.Log($"🚀 [ShipTradingUI] Added RECALLABLE ship: {ship.shipName} ({shipID})");
            }
        }

        Debug.Log($"[ShipTradingUI] 🔄 RefreshRecallList() done - {recallableCount} recallable ships");

        if (recallableCount == 0)
        {
            Debug.Log("[ShipTradingUI] ℹ️ Player has no recallable ships.");
            ShowEmptyMessage("No ships to recall");
            yield break;
        }

        float credits = 0;
        if (IsEntityManagerValid(GetEntityManager()) && GetEntityManager().HasComponent<PlayerInventoryData>(playerEntity))
        {
            credits = GetEntityManager().GetComponentData<PlayerInventoryData>(playerEntity).Credits;
        }
        Debug.Log($"[ShipTradingUI] 🔄 RefreshRecallList() done - {recallableCount} recallable ships, credits: {credits}");
    }

    /// <summary>
    /// Builds a grey, centred label at runtime under recallListContent. Because it is a child of
    /// the content, the next refresh's child-destroy loop removes it.
    /// </summary>
    private void ShowEmptyMessage(string message)
    {
        GameObject emptyGO = new GameObject("EmptyText");
        // SetParent keeps world position and scale by default, so localScale is reset to one
        // afterwards.
        emptyGO.transform.SetParent(recallListContent);
        emptyGO.transform.localScale = Vector3.one;

        // Adding a RectTransform replaces the plain Transform. The anchors stretch the label
        // across the full width at the vertical centre, 50 units tall.
        RectTransform rect = emptyGO.AddComponent<RectTransform>();
        rect.anchorMin = new Vector2(0, 0.5f);
        rect.anchorMax = new Vector2(1, 0.5f);
        rect.sizeDelta = new Vector2(0, 50);
        rect.anchoredPosition = Vector2.zero;

        var text = emptyGO.AddComponent<TextMeshProUGUI>();
        text.text = message;
        text.fontSize = 24;
        text.color = new Color(0.5f, 0.5f, 0.5f, 0.7f);
        text.alignment = TextAlignmentOptions.Center;

        // TMP's default font asset is assigned only when one is configured.
        if (TMP_Settings.defaultFontAsset != null)
            text.font = TMP_Settings.defaultFontAsset;
    }

    /// <summary>
    /// Same label as ShowEmptyMessage, parented under playerShipListContent for the Sell tab.
    /// </summary>
    private void ShowEmptyMessageInSell(string message)
    {
        GameObject emptyGO = new GameObject("EmptyText");
        emptyGO.transform.SetParent(playerShipListContent);
        emptyGO.transform.localScale = Vector3.one;

        RectTransform rect = emptyGO.AddComponent<RectTransform>();
        rect.anchorMin = new Vector2(0, 0.5f);
        rect.anchorMax = new Vector2(1, 0.5f);
        rect.sizeDelta = new Vector2(0, 50);
        rect.anchoredPosition = Vector2.zero;

        var text = emptyGO.AddComponent<TextMeshProUGUI>();
        text.text = message;
        text.fontSize = 24;
        text.color = new Color(0.5f, 0.5f, 0.5f, 0.7f);
        text.alignment = TextAlignmentOptions.Center;

        if (TMP_Settings.defaultFontAsset != null)
            text.font = TMP_Settings.defaultFontAsset;
    }

    /// <summary>
    /// Sets the shared selection that ConfirmTransaction acts on. Opening another listing before
    /// confirming overwrites it.
    /// </summary>
    private void OpenBuyTransaction(ShipDefinition ship, float price)
    {
        isBuyMode = true;
        selectedShip = ship;
        selectedPrice = price;

        if (transactionShipName != null)
            transactionShipName.text = ship.shipName;
        if (transactionShipStats != null)
            transactionShipStats.text = $"Class: {ship.shipClass}\n" +
                                        $"Health: {ship.maxHealth}\n" +
                                        $"Speed: {ship.maxSpeed}\n" +
                                        $"Cargo: {ship.cargoCapacity}";
        if (transactionPriceText != null)
            transactionPriceText.text = $"Price: {price:N0} Credits";
        if (transactionShipIcon != null && ship.shipIcon != null)
            transactionShipIcon.sprite = ship.shipIcon;

        if (transactionPanel != null)
            transactionPanel.SetActive(true);
    }

    /// <summary>
    /// Mirrors OpenBuyTransaction but clears isBuyMode, so Confirm takes the sell path.
    /// </summary>
    private void OpenSellTransaction(ShipDefinition ship, float price)
    {
        isBuyMode = false;
        selectedShip = ship;
        selectedPrice = price;

        if (transactionShipName != null)
            transactionShipName.text = ship.shipName;
        if (transactionShipStats != null)
            transactionShipStats.text = $"Class: {ship.shipClass}\n" +
                                        $"Health: {ship.maxHealth}\n" +
                                        $"Speed: {ship.maxSpeed}\n" +
                                        $"Cargo: {ship.cargoCapacity}";
        if (transactionPriceText != null)
            transactionPriceText.text = $"Sell for: {price:N0} Credits";
        if (transactionShipIcon != null && ship.shipIcon != null)
            transactionShipIcon.sprite = ship.shipIcon;

        if (transactionPanel != null)
            transactionPanel.SetActive(true);
    }

    /// <summary>
    /// Reads Credits from PlayerInventoryData on the local player. If any lookup fails, the label
    /// keeps its old text.
    /// </summary>
    private void UpdateCreditsDisplay()
    {
        var entity = GetLocalPlayerEntity();
        if (entity == Entity.Null) return;

        var em = GetEntityManager();
        if (!IsEntityManagerValid(em)) return;
        if (!em.HasComponent<PlayerInventoryData>(entity)) return;

        var inventory = em.GetComponentData<PlayerInventoryData>(entity);
        if (creditsText != null)
            creditsText.text = inventory.Credits.ToString();
    }

    private void ConfirmTransaction()
    {
        // The player, EntityManager and PlayerInventoryData are required for both buy and sell,
        // although only the buy path reads the inventory.
        var entity = GetLocalPlayerEntity();
        if (entity == Entity.Null) return;

        var em = GetEntityManager();
        if (!IsEntityManagerValid(em)) return;
        if (!em.HasComponent<PlayerInventoryData>(entity)) return;

        var inventory = em.GetComponentData<PlayerInventoryData>(entity);

        // Without ship data, the check is postponed: data is requested and CheckShipCountThenBuy
        // repeats the checks after 0.3 s. A press during that wait is ignored.
        if (isBuyMode)
        {
            if (isBuyCheckPending) return;

            // Get shipCount from ShipClientSystem (data received via RPC)
            int shipCount = 0;
            
            var shipSystem = GetShipClientSystem();
            if (shipSystem != null && shipSystem.HasData())
            {
                shipCount = shipSystem.GetShipCount();
                Debug.Log($"[ShipTradingUI] shipCount from RPC = {shipCount}");
            }
            else
            {
                isBuyCheckPending = true;
                // Request ship data first, then try
                RequestShipDataFromServer();
                StartCoroutine(CheckShipCountThenBuy());
                return;
            }
            
            // The four-ship cap is checked on the client from ShipClientSystem's count. With 3
            // ships the buy goes on to the credit check; with 4 it stops.
            if (shipCount >= 4)
            {
                InteractionPrompt.Instance?.ShowPrompt("Shipyard full! Max 4 ships. Sell one first.");
                return;
            }

            if (inventory.Credits >= selectedPrice)
            {
                // The panel closes and the lists refresh right after the RPC is queued, before any
                // server answer. DelayedRefresh repeats the refresh after 0.5 s.
                RequestPurchaseServer(selectedShip, selectedPrice, entity);
                CloseTransactionPanel();
                RefreshAllData();
                StartCoroutine(DelayedRefresh());
            }
            else
            {
                InteractionPrompt.Instance?.ShowPrompt("Not enough credits!");
            }
        }
        else
        {
            // Selling makes no client-side check; the request goes out with the selected ship's
            // ID.
            RequestSellServer(selectedShip, entity);
            CloseTransactionPanel();
            RefreshAllData();
            StartCoroutine(DelayedRefresh());
        }
    }
    
    /// <summary>
    /// Repeats the buy checks after 0.3 s. If data still has not arrived, shipCount stays 0, so the
    /// cap check passes and only the credit check remains. It uses selectedShip as it is at that
    /// moment.
    /// </summary>
    private System.Collections.IEnumerator CheckShipCountThenBuy()
    {
        yield return new WaitForSeconds(0.3f);
        // Cleared before the checks, so the next Confirm press starts a new check whatever this
        // one decides.
        isBuyCheckPending = false;
        
        var shipSystem = GetShipClientSystem();
        int shipCount = 0;
        if (shipSystem != null && shipSystem.HasData())
        {
            shipCount = shipSystem.GetShipCount();
        }
        
        if (shipCount >= 4)
        {
            InteractionPrompt.Instance?.ShowPrompt("Shipyard full! Max 4 ships. Sell one first.");
            yield break;
        }

        var entity = GetLocalPlayerEntity();
        var em = GetEntityManager();
        // If any lookup fails, nothing is sent and no message is shown.
        if (entity != Entity.Null && IsEntityManagerValid(em) && em.HasComponent<PlayerInventoryData>(entity))
        {
            var inventory = em.GetComponentData<PlayerInventoryData>(entity);
            if (inventory.Credits >= selectedPrice)
            {
                RequestPurchaseServer(selectedShip, selectedPrice, entity);
                CloseTransactionPanel();
                RefreshAllData();
                StartCoroutine(DelayedRefresh());
            }
            else
            {
                InteractionPrompt.Instance?.ShowPrompt("Not enough credits!");
            }
        }
    }

    /// <summary>
    /// RefreshAllData triggers the Sell and Recall refreshes, so each call queues two
    /// RequestShipDataRpc and starts two more list coroutines.
    /// </summary>
    private System.Collections.IEnumerator DelayedRefresh()
    {
        yield return new WaitForSeconds(0.5f);
        Debug.Log($" [ShipTradingUI] Delayed refresh after transaction");
        RefreshAllData();
    }

    private void RequestPurchaseServer(ShipDefinition ship, float price, Entity playerEntity)
    {
        if (playerEntity == Entity.Null)
        {
            return;
        }

        var clientEm = GetEntityManager();
        if (!IsEntityManagerValid(clientEm)) return;

        Entity rpcEntity = clientEm.CreateEntity();
        clientEm.AddComponent<SendRpcCommandRequest>(rpcEntity);

        // The float price is cast to int, which truncates. For example, 999.9 is sent as 999.
        clientEm.AddComponentData(rpcEntity, new PurchaseShipRequest
        {
            PlayerEntity = playerEntity,
            ShipID = new FixedString64Bytes(ship.shipID),
            Price = (int)price
        });

        Debug.Log($" PurchaseShipRequest sent for {ship.shipName}");
    }

    private void RequestSellServer(ShipDefinition ship, Entity playerEntity)
    {
        if (playerEntity == Entity.Null)
        {
            return;
        }

        var clientEm = GetEntityManager();
        if (!IsEntityManagerValid(clientEm)) return;

        Entity rpcEntity = clientEm.CreateEntity();
        clientEm.AddComponent<SendRpcCommandRequest>(rpcEntity);

        clientEm.AddComponentData(rpcEntity, new SellShipRequest
        {
            PlayerEntity = playerEntity,
            ShipID = new FixedString64Bytes(ship.shipID)
        });

        Debug.Log($" SellShipRequest sent for {ship.shipName}");
    }

    /// <summary>
    /// Resolves the player when the button is clicked. The prompt and ClosePanel follow right away
    /// without waiting for a server answer.
    /// </summary>
    private void RequestRecall(string shipID)
    {
        var playerEntity = GetLocalPlayerEntity();
        if (playerEntity == Entity.Null) return;

        var clientEm = GetEntityManager();
        if (!IsEntityManagerValid(clientEm)) return;

        Entity rpcEntity = clientEm.CreateEntity();
        clientEm.AddComponent<SendRpcCommandRequest>(rpcEntity);
        clientEm.AddComponentData(rpcEntity, new RecallShipRequest
        {
            PlayerEntity = playerEntity,
            ShipID = new FixedString64Bytes(shipID)
        });

        Debug.Log($"[ShipTradingUI] 📤 Recall request sent for {shipID}");
        InteractionPrompt.Instance?.ShowPrompt("🚀 Ship recalled!");
        ClosePanel();
    }

    public void CloseTransactionPanel()
    {
        if (transactionPanel != null)
            transactionPanel.SetActive(false);
    }

    /// <summary>
    /// Rebuilds all three lists whichever tab is visible, so hidden panels also get their content
    /// replaced.
    /// </summary>
    public void RefreshAllData()
    {
        UpdateCreditsDisplay();
        RefreshBuyList();
        RefreshSellList();
        RefreshRecallList();
    }

    /// <summary>
    /// Set by each tab switch and each Open*Transaction call. ConfirmTransaction reads it to choose
    /// between buy and sell.
    /// </summary>
    private bool isBuyMode = true;
}
