using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Unity.Entities;
using Unity.NetCode;
using Unity.Collections;

/// <summary>
/// Trading & Bartering UI - Hiển thị khi tương tác với NPC Trader
/// Hiển thị số lượng loại quặng và cho phép Bán hoặc Mua
/// </summary>
public class TradingUI : MonoBehaviour
{
    [Header("Main Panel")]
    public GameObject tradingPanel;
    public Button closeButton;
    public TMP_Text titleText;
    public TMP_Text creditsText;

    [Header("Mineral List")]
    public Transform mineralListContent;
    public GameObject tradingSlotPrefab;

    [Header("Transaction Panel")]
    public GameObject transactionPanel;
    public TMP_Text transactionMineralName;
    public Image transactionMineralIcon;
    public TMP_Text transactionPriceLabel;
    public Slider amountSlider;
    public TMP_Text amountValueText;
    public TMP_Text totalPriceText;
    public Button confirmButton;
    public Button cancelButton;

    [Header("Icons")]
    public MineralIcon[] mineralIcons;

    [Serializable]
    public class MineralIcon
    {
        public string mineralName;
        public MineralType mineralType;
        public Sprite icon;
    }

    // Dictionary for quick icon lookup
    private Dictionary<MineralType, Sprite> iconDictionary = new Dictionary<MineralType, Sprite>();

    // List for tracking mineral slots
    private List<GameObject> mineralSlots = new List<GameObject>();

    // Current transaction state
    private bool isBuyMode;
    private MineralType selectedMineralType;
    private float playerOwnedAmount;
    private int mineralPrice;
    private string currentNPCName;
    private NPCInteract currentTrader;

    // Player reference
    private Entity playerEntity;
    private World clientWorld;

    // Prices per mineral type
    private static readonly int[] BuyPrices = new int[] { 10, 15, 50, 30, 150, 80, 300, 200 };
    /// <summary>
    /// Both tables are indexed by (int)MineralType, so their order must follow the enum values, and
    /// a value of 8 or more throws. Each sell price is half the buy price, e.g. index 2 buys at 50
    /// and sells at 25.
    /// </summary>
    private static readonly int[] SellPrices = new int[] { 5, 8, 25, 15, 75, 40, 150, 100 };

    void Start()
    {
        // Build icon dictionary
        foreach (var mineralIcon in mineralIcons)
        {
            if (mineralIcon.icon != null)
            {
                // Entries without a sprite are skipped, and a repeated type overwrites the earlier
                // entry.
                iconDictionary[mineralIcon.mineralType] = mineralIcon.icon;
            }
        }

        // Setup button listeners
        if (closeButton != null)
        {
            closeButton.onClick.AddListener(ClosePanel);
        }

        if (confirmButton != null)
        {
            confirmButton.onClick.AddListener(ConfirmTransaction);
        }

        if (cancelButton != null)
        {
            cancelButton.onClick.AddListener(CloseTransactionPanel);
        }

        // Hide panels at start
        if (tradingPanel != null)
        {
            tradingPanel.SetActive(false);
        }
        if (transactionPanel != null)
        {
            transactionPanel.SetActive(false);
        }

        // Setup slider listener
        if (amountSlider != null)
        {
            amountSlider.onValueChanged.AddListener(OnAmountChanged);
        }

        // Find client world
        IReadOnlyList<World> clientWorlds = ClientServerBootstrap.ClientWorlds;
        // Only the first client world is used. With none, clientWorld stays null and every lookup
        // and request below returns without doing anything.
        if (clientWorlds != null && clientWorlds.Count > 0)
        {
            clientWorld = clientWorlds[0];
        }

        // Subscribe to transaction response
        MineralTransactionResponseSystem.OnTransactionComplete += HandleTransactionComplete;
    }

    /// <summary>
    /// The event is static, so the handler must be removed here or it keeps calling into this
    /// destroyed component.
    /// </summary>
    void OnDestroy()
    {
        // Unsubscribe to prevent memory leaks
        MineralTransactionResponseSystem.OnTransactionComplete -= HandleTransactionComplete;

        // Cleanup list
        foreach (var slot in mineralSlots)
        {
            if (slot != null) Destroy(slot);
        }
        mineralSlots.Clear();
        iconDictionary.Clear();
    }

    /// <summary>
    /// Handle transaction result from server (called via event)
    /// </summary>
    private void HandleTransactionComplete(bool success, string message, int newCredits)
    {
        // A failure only shows the message and leaves credits and the list as they were.
        if (success)
        {
            // Update credits display
            if (creditsText != null)
            {
                // Shows the credit total carried in the response instead of reading
                // PlayerInventoryData.
                creditsText.text = newCredits.ToString();
            }

            // Refresh mineral list
            RefreshMineralList();

            // Show success toast
            ShowPromptMessage($"✅ {message}");
        }
        else
        {
            // Show error toast
            ShowPromptMessage($"❌ {message}");
        }
    }

    /// <summary>
    /// Show a prompt message using InteractionPrompt
    /// </summary>
    private void ShowPromptMessage(string message)
    {
        if (InteractionPrompt.Instance != null)
        {
            InteractionPrompt.Instance.ShowPrompt(message);
        }
        else
        {
            Debug.LogWarning($"[TradingUI] InteractionPrompt not found. Message: {message}");
        }
    }

    /// <summary>
    /// Open trading panel
    /// </summary>
    public void OpenPanel(string npcName, string message, NPCInteract trader)
    {
        currentTrader = trader;
        currentNPCName = npcName;

        // Find player entity
        FindPlayerEntity();

        // Update title
        if (titleText != null)
        {
            titleText.text = $"{npcName} - {message}";
        }

        // Refresh mineral list
        RefreshMineralList();

        // Update credits display
        UpdateCreditsDisplay();

        // Show panel
        if (tradingPanel != null)
        {
            tradingPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Close trading panel
    /// </summary>
    public void ClosePanel()
    {
        // Close trading panel
        if (tradingPanel != null)
        {
            tradingPanel.SetActive(false);
        }
        CloseTransactionPanel();

        // Restore cursor and time scale
        Cursor.visible = false;
        // Resets time scale to 1 and hides the cursor even though OpenPanel changes neither.
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Find player entity from client world
    /// </summary>
    private void FindPlayerEntity()
    {
        if (clientWorld == null) return;

        var em = clientWorld.EntityManager;

        // Find player (the ghost with player visual data whose owner is this connection)
        var query = em.CreateEntityQuery(
            ComponentType.ReadOnly<GhostInstance>(),
            ComponentType.ReadOnly<PlayerVisualData>(),
            ComponentType.ReadOnly<GhostOwner>()
        );

        // If no ghost is owned by the local id, playerEntity keeps its previous value.
        int localId = GetLocalNetworkId();
        var entities = query.ToEntityArray(Allocator.Temp);
        foreach (var entity in entities)
        {
            if (em.GetComponentData<GhostOwner>(entity).NetworkId == localId)
            {
                playerEntity = entity;
                break;
            }
        }
        // The query is created on every call, so it is disposed here.
        query.Dispose();
    }

    /// <summary>
    /// Refresh mineral list from player's inventory
    /// </summary>
    public void RefreshMineralList()
    {
        // When the player or its PlayerMinerals is missing, the existing slots are left in place
        // and the old list stays visible.
        if (playerEntity == Entity.Null) return;
        if (clientWorld == null) return;

        var em = clientWorld.EntityManager;

        if (!em.HasComponent<PlayerMinerals>(playerEntity))
        {
            return;
        }

        // Clear existing list
        foreach (var slot in mineralSlots)
        {
            // Destroy takes effect at the end of the frame, so old slots can still sit under
            // mineralListContent until then.
            Destroy(slot);
        }
        mineralSlots.Clear();

        var minerals = em.GetComponentData<PlayerMinerals>(playerEntity);

        // Create slots for each mineral type
        AddMineralSlot(MineralType.Iron, minerals.Iron);
        AddMineralSlot(MineralType.Copper, minerals.Copper);
        AddMineralSlot(MineralType.Gold, minerals.Gold);
        AddMineralSlot(MineralType.Crystal, minerals.Crystal);
        AddMineralSlot(MineralType.Diamond, minerals.Diamond);
        AddMineralSlot(MineralType.Emerald, minerals.Emerald);
        AddMineralSlot(MineralType.Uranium, minerals.Uranium);
        AddMineralSlot(MineralType.Titanium, minerals.Titanium);
    }

    /// <summary>
    /// Add a mineral slot to the list
    /// </summary>
    private void AddMineralSlot(MineralType mineralType, int amount)
    {
        // Without a prefab or a parent, nothing is created and mineralSlots stays unchanged.
        if (tradingSlotPrefab == null || mineralListContent == null) return;

        var slotObj = Instantiate(tradingSlotPrefab, mineralListContent);
        mineralSlots.Add(slotObj);

        // Get display name from MineralType
        string mineralName = mineralType.ToString();

        // Get mineral name text
        var nameText = slotObj.transform.Find("MineralName")?.GetComponent<TMP_Text>();
        if (nameText != null)
        {
            nameText.text = mineralName;
        }

        // Get amount text
        var amountText = slotObj.transform.Find("Amount")?.GetComponent<TMP_Text>();
        if (amountText != null)
        {
            amountText.text = amount.ToString();
        }

        // Set icon
        var iconImage = slotObj.transform.Find("MineralIcon")?.GetComponent<Image>();
        // The colour is set to white only when a sprite is found. Otherwise the prefab's own
        // sprite and colour stay.
        if (iconImage != null && iconDictionary.TryGetValue(mineralType, out Sprite icon))
        {
            if (icon != null)
            {
                iconImage.sprite = icon;
                iconImage.color = Color.white;
            }
        }

        // Setup Sell button
        var sellButton = slotObj.transform.Find("Sell")?.GetComponent<Button>();
        if (sellButton != null)
        {
            // Selling needs at least one unit, while Buy is always enabled.
            sellButton.interactable = amount > 0;
            var capturedType = mineralType;
            // The owned amount is captured when the slot is built, so the sell cap reflects that
            // snapshot until the list is rebuilt.
            var capturedAmount = (float)amount;
            sellButton.onClick.AddListener(() => OpenSellPanel(capturedType, capturedAmount));
        }

        // Setup Buy button
        var buyButton = slotObj.transform.Find("Buy")?.GetComponent<Button>();
        if (buyButton != null)
        {
            var capturedType = mineralType;
            buyButton.onClick.AddListener(() => OpenBuyPanel(capturedType));
        }
    }

    /// <summary>
    /// Open transaction panel for selling
    /// </summary>
    private void OpenSellPanel(MineralType mineralType, float ownedAmount)
    {
        isBuyMode = false;
        selectedMineralType = mineralType;
        playerOwnedAmount = ownedAmount;
        // Sell and buy use different tables, so mineralPrice depends on which panel was opened
        // last.
        mineralPrice = SellPrices[(int)mineralType];

        // Get display name
        string mineralName = mineralType.ToString();

        // Update UI
        if (transactionMineralName != null)
        {
            transactionMineralName.text = mineralName;
        }

        if (transactionPriceLabel != null)
        {
            transactionPriceLabel.text = $"Price / unit: {mineralPrice}";
        }

        // Set icon
        if (transactionMineralIcon != null && iconDictionary.TryGetValue(mineralType, out Sprite icon))
        {
            transactionMineralIcon.sprite = icon;
        }

        // Configure slider
        if (amountSlider != null)
        {
            amountSlider.minValue = 1;
            // Max with 1 keeps the range valid when nothing is owned. With 0 owned, both min and
            // max are 1.
            amountSlider.maxValue = Mathf.Max(1, ownedAmount);
            // Assigning 1 fires onValueChanged only if the value changes, so the display is
            // updated explicitly below.
            amountSlider.value = 1;
        }

        // Update display
        OnAmountChanged(1);

        // Show panel
        if (transactionPanel != null)
        {
            transactionPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Open transaction panel for buying
    /// </summary>
    private void OpenBuyPanel(MineralType mineralType)
    {
        isBuyMode = true;
        selectedMineralType = mineralType;
        mineralPrice = BuyPrices[(int)mineralType];

        // Get display name
        string mineralName = mineralType.ToString();

        // Update UI
        if (transactionMineralName != null)
        {
            transactionMineralName.text = mineralName;
        }

        if (transactionPriceLabel != null)
        {
            transactionPriceLabel.text = $"Price / unit: {mineralPrice}";
        }

        // Set icon
        if (transactionMineralIcon != null && iconDictionary.TryGetValue(mineralType, out Sprite icon))
        {
            transactionMineralIcon.sprite = icon;
        }

        // Configure slider (for buying, allow larger amounts)
        if (amountSlider != null)
        {
            amountSlider.minValue = 1;
            // Buying is capped at 100 units per request regardless of credits, e.g. at most 100 ×
            // 300 = 30000 for the dearest entry.
            amountSlider.maxValue = 100;
            amountSlider.value = 1;
        }

        // Update display
        OnAmountChanged(1);

        // Show panel
        if (transactionPanel != null)
        {
            transactionPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Handle amount slider change
    /// </summary>
    private void OnAmountChanged(float value)
    {
        // The slider may hold fractional values. RoundToInt rounds halves to even, so 2.5 becomes
        // 2 and 3.5 becomes 4.
        int amount = Mathf.RoundToInt(value);

        // Update amount text
        if (amountValueText != null)
        {
            amountValueText.text = amount.ToString();
        }

        // Update total price
        int total = amount * mineralPrice;
        if (totalPriceText != null)
        {
            // The shown total is amount × mineralPrice, e.g. 4 units at 25 shows 100.
            totalPriceText.text = $"Total: {total} credits";
        }
    }

    /// <summary>
    /// Confirm transaction - send RPC to server
    /// </summary>
    private void ConfirmTransaction()
    {
        int amount = Mathf.RoundToInt(amountSlider.value);
        // currentTrader is set only by OpenPanel, so nothing is sent before a trader panel has
        // been opened.
        if (currentTrader == null) return;

        // Send RPC to server
        if (isBuyMode)
        {
            RequestBuyMineral(selectedMineralType, amount);
        }
        else
        {
            RequestSellMineral(selectedMineralType, amount);
        }

        // Close transaction panel immediately (will refresh after response)
        CloseTransactionPanel();

        // Invoke calls RefreshUI by name half a second later whether or not a response has
        // arrived, so renaming that method breaks this call silently.
        Invoke("RefreshUI", 0.5f);
    }

    /// <summary>
    /// Send BuyMineralRequest RPC to server
    /// </summary>
    private void RequestBuyMineral(MineralType mineralType, int amount)
    {
        if (clientWorld == null) return;

        int networkId = GetLocalNetworkId();
        // The total is computed on the client from the same table the panel displayed, e.g. 10
        // units at 15 gives 150.
        int totalPrice = BuyPrices[(int)mineralType] * amount;

        var em = clientWorld.EntityManager;
        // Netcode for Entities sends an entity carrying SendRpcCommandRequest as an RPC. With no
        // target connection set, it goes to the server.
        var rpcEntity = em.CreateEntity();
        em.AddComponent<SendRpcCommandRequest>(rpcEntity);
        em.AddComponentData(rpcEntity, new BuyMineralRequest
        {
            NetworkId = networkId,
            MineralType = mineralType,
            Amount = amount,
            TotalPrice = totalPrice
        });

        Debug.Log($"[TradingUI] Sent BUY request: {mineralType} x{amount} for {totalPrice} credits");
    }

    /// <summary>
    /// Send SellMineralRequest RPC to server
    /// </summary>
    private void RequestSellMineral(MineralType mineralType, int amount)
    {
        if (clientWorld == null) return;

        int networkId = GetLocalNetworkId();
        int totalPrice = SellPrices[(int)mineralType] * amount;

        var em = clientWorld.EntityManager;
        var rpcEntity = em.CreateEntity();
        em.AddComponent<SendRpcCommandRequest>(rpcEntity);
        em.AddComponentData(rpcEntity, new SellMineralRequest
        {
            NetworkId = networkId,
            MineralType = mineralType,
            Amount = amount,
            TotalPrice = totalPrice
        });

        Debug.Log($"[TradingUI] Sent SELL request: {mineralType} x{amount} for {totalPrice} credits");
    }

    /// <summary>
    /// Get local player's NetworkId
    /// </summary>
    private int GetLocalNetworkId()
    {
        if (clientWorld == null) return 0;

        return ShipController.GetLocalNetworkId(clientWorld.EntityManager);
    }

    /// <summary>
    /// Close transaction panel
    /// </summary>
    private void CloseTransactionPanel()
    {
        if (transactionPanel != null)
        {
            transactionPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Update credits display
    /// </summary>
    public void UpdateCreditsDisplay()
    {
        // If no player entity yet, try to find it
        if (playerEntity == Entity.Null)
        {
            // The player entity is looked up lazily here, in case the panel was never opened.
            FindPlayerEntity();
            if (playerEntity == Entity.Null)
            {
                return;
            }
        }

        if (clientWorld == null) return;

        var em = clientWorld.EntityManager;

        if (!em.HasComponent<PlayerInventoryData>(playerEntity))
        {
            return;
        }

        var inventory = em.GetComponentData<PlayerInventoryData>(playerEntity);

        // Get credits from inventory
        if (creditsText != null)
        {
            creditsText.text = inventory.Credits.ToString();
        }

        // Updating credits also rebuilds the mineral list.
        RefreshMineralList();
    }

    /// <summary>
    /// Called when transaction completes - refresh inventory display
    /// </summary>
    public void RefreshUI()
    {
        // Re-find player entity in case it was destroyed/recreated
        FindPlayerEntity();

        // Update credits display
        UpdateCreditsDisplay();

        // Refresh mineral list from player inventory
        RefreshMineralList();

        // Also refresh PlayerInventoryUI if it exists
        var inventoryUI = FindFirstObjectByType<PlayerInventoryUI>();
        // FindFirstObjectByType searches the scene on each refresh, and the inventory UI is
        // optional.
        if (inventoryUI != null)
        {
            inventoryUI.RefreshInventory();
        }
    }
}
