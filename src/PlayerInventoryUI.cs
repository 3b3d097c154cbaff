using Unity.Entities;
using Unity.NetCode;
using UnityEngine;
using UnityEngine.InputSystem;
using TMPro;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Simple/crisp mineral icon mapping (professional minimal art).
/// You assign these in the Inspector.
/// </summary>
[System.Serializable]
public class MineralIcon
{
    public MineralType mineralType;
    public Sprite icon;
}

/// <summary>
/// Simple inventory UI - press I to open/close,
/// shows player minerals count and balance.
///
/// Tree saplings are tracked in PlayerItems (NOT minerals).
/// So we must display saplings as an "item" entry.
/// </summary>
public class PlayerInventoryUI : MonoBehaviour
{
    [Header("Settings")]
    public KeyCode toggleKey = KeyCode.I;

    [Header("References")]
    public GameObject inventoryPanel;
    public TMP_Text creditsText;
    public Transform mineralListContent; // Content of ScrollView
    public GameObject mineralSlotPrefab; // Unified mineral slot prefab
    public GameObject itemSlotPrefab;    // Item slot prefab (saplings)
    public Sprite saplingIcon;           // single icon for saplings

    [Header("Icons")]
    public MineralIcon[] mineralIcons; // Assign different icons in Inspector

    private Entity playerEntity;
    private EntityManager entityManager;
    private bool isVisible = false;
    private bool hasInventory = false;
    private World clientWorld;
    private Dictionary<MineralType, Sprite> iconDictionary = new Dictionary<MineralType, Sprite>();

    // Cache to improve UI refresh performance
    private PlayerMinerals lastMinerals;
    private bool hasLastMinerals = false;

    private PlayerItems lastItems;
    private bool hasLastItems = false;

    void Start()
    {
        // Build icon dictionary
        foreach (var mineralIcon in mineralIcons)
        {
            // Entries with no sprite are skipped so that GenerateMissingIcons can fill them.
            if (mineralIcon.icon != null)
            {
                iconDictionary[mineralIcon.mineralType] = mineralIcon.icon;
            }
        }

        // Auto-generate icons for minerals that don't have one
        GenerateMissingIcons();

        // Hide inventory at start
        inventoryPanel.SetActive(false);

        // Get client world
        var clientWorlds = ClientServerBootstrap.ClientWorlds;
        if (clientWorlds != null && clientWorlds.Count > 0)
        {
            clientWorld = clientWorlds[0];
            if (clientWorld != null)
            {
                entityManager = clientWorld.EntityManager;
            }
        }
    }

    void GenerateMissingIcons()
    {
        // Create icons for all 8 minerals if not already assigned
        MineralType[] allMinerals = {
            MineralType.Iron, MineralType.Copper, MineralType.Gold,
            MineralType.Crystal, MineralType.Diamond, MineralType.Emerald,
            MineralType.Uranium, MineralType.Titanium
        };

        foreach (var mineralType in allMinerals)
        {
            // Any type missing from the dictionary gets a generated icon, so afterwards all eight
            // listed types have a sprite.
            if (!iconDictionary.ContainsKey(mineralType) || iconDictionary[mineralType] == null)
            {
                // Create gem-like texture with gradient
                Color mineralColor = MineralHelper.GetColor(mineralType);
                Texture2D texture = CreateColoredTexture(32, 32, mineralColor);

                Sprite sprite = Sprite.Create(texture, new Rect(0, 0, 32, 32), new Vector2(0.5f, 0.5f));
                sprite.name = $"{mineralType}_AutoIcon";

                iconDictionary[mineralType] = sprite;
            }
        }
    }

    Texture2D CreateColoredTexture(int width, int height, Color color)
    {
        Texture2D texture = new Texture2D(width, height, TextureFormat.RGBA32, false);
        Color[] pixels = new Color[width * height];

        Vector2 center = new Vector2(width / 2f, height / 2f);
        // For a 32x32 texture the center is (16,16) and maxRadius is 16 - 3 = 13. That gives a
        // solid disc out to radius 13, a fading ring from 13 to 16, and transparent corners.
        float maxRadius = Mathf.Min(width, height) / 2f - 3; // Leave edge for shadow

        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                float distance = Vector2.Distance(new Vector2(x, y), center);

                if (distance < maxRadius)
                {
                    // Inside the shape with gradient from center to edges
                    float gradientFactor = distance / maxRadius;
                    // Multiplying a Color by a float scales alpha too. The center is the full
                    // color, and at the rim it is color + (0.6*color - color) * 0.7 = 0.72 *
                    // color, alpha included.
                    pixels[y * width + x] = Color.Lerp(color, color * 0.6f, gradientFactor * 0.7f);
                }
                else if (distance < maxRadius + 3)
                {
                    // Soft shadow ring
                    float shadowFactor = (distance - maxRadius) / 3f;
                    // The ring starts at 0.4 of the color (alpha included) and fades to fully
                    // clear at maxRadius + 3.
                    pixels[y * width + x] = Color.Lerp(color * 0.4f, Color.clear, shadowFactor);
                }
                else
                {
                    // Outside - transparent
                    pixels[y * width + x] = Color.clear;
                }
            }
        }

        texture.SetPixels(pixels);
        // Apply must come after SetPixels, or the sprite shows stale texture data.
        texture.Apply();
        texture.filterMode = FilterMode.Trilinear; // Smooth edges
        return texture;
    }

    void Update()
    {
        // Check if chat is focused - if so, don't process inventory input
        if (Keyboard.current != null)
        {
            // This returns from Update entirely, so while chat is focused there is no player
            // search and no credits or list refresh.
            var chatManager = ChatUIManager.Instance;
            if (chatManager != null && chatManager.IsChatFocused())
            {
                return; // Chat is open, don't handle inventory hotkeys
            }

            // Toggle inventory with I key
            if (Keyboard.current.iKey.wasPressedThisFrame)
            {
                // Without a keyboard only this hotkey is skipped; the rest of Update still runs.
                ToggleInventory(!isVisible);
            }
        }

        // If we don't have an inventory yet, keep trying to find it
        if (!hasInventory)
        {
            // The search repeats every frame until an entity is found, and nothing below runs
            // before that.
            TryFindPlayerEntity();
            return;
        }

        // Update credits display always (even when closed)
        UpdateCreditsDisplay();

        // Only refresh Minerals list if inventory is visible and minerals changed
        if (isVisible && entityManager != null && entityManager.Exists(playerEntity))
        {
            if (entityManager.HasComponent<PlayerMinerals>(playerEntity))
            {
                // Each of the eight counts is compared by hand. A new mineral field must be added
                // here as well as in RefreshInventory, or changes to it will not redraw the list.
                PlayerMinerals currentMinerals = entityManager.GetComponentData<PlayerMinerals>(playerEntity);

                // Only refresh if data changed
                if (!hasLastMinerals ||
                    currentMinerals.Iron != lastMinerals.Iron ||
                    currentMinerals.Copper != lastMinerals.Copper ||
                    currentMinerals.Gold != lastMinerals.Gold ||
                    currentMinerals.Crystal != lastMinerals.Crystal ||
                    currentMinerals.Diamond != lastMinerals.Diamond ||
                    currentMinerals.Emerald != lastMinerals.Emerald ||
                    currentMinerals.Uranium != lastMinerals.Uranium ||
                    currentMinerals.Titanium != lastMinerals.Titanium)
                {
                    lastMinerals = currentMinerals;
                    hasLastMinerals = true;
                    // Both change checks call RefreshInventory, which rebuilds the whole list,
                    // minerals and saplings together.
                    RefreshInventory();
                }
            }
        }

        // Only refresh Items list if inventory is visible and items changed
        if (isVisible && entityManager != null && entityManager.Exists(playerEntity))
        {
            if (entityManager.HasComponent<PlayerItems>(playerEntity))
            {
                PlayerItems currentItems = entityManager.GetComponentData<PlayerItems>(playerEntity);

                // Refresh when saplings change
                if (!hasLastItems || currentItems.Saplings != lastItems.Saplings)
                {
                    lastItems = currentItems;
                    hasLastItems = true;
                    RefreshInventory();
                }
            }
        }
    }

    void TryFindPlayerEntity()
    {
        // Client doesn't know which entity is "the player"
        // We need to search for entities that have CommandTarget (controlled by player)
        if (clientWorld == null || !clientWorld.IsCreated)
            return;

        // entityManager is taken from clientWorld in Start, so its world must also still exist
        // before any query is made.
        if (!entityManager.World.IsCreated)
            return;

        // Search for entities with CommandTarget
        // With NetCode, the client's controlled character HAS this component
        var query = entityManager.CreateEntityQuery(typeof(CommandTarget));
        var entities = query.ToEntityArray(Unity.Collections.Allocator.Temp);

        foreach (var entity in entities)
        {
            if (entityManager.HasComponent<CommandTarget>(entity))
            {
                var commandTarget = entityManager.GetComponentData<CommandTarget>(entity);

                // If has a target, it's the character we're controlling
                if (commandTarget.targetEntity != Entity.Null)
                {
                    // The stored entity is the command target, not the connection entity that
                    // carries CommandTarget.
                    playerEntity = commandTarget.targetEntity;
                    hasInventory = true;
                    RefreshInventory();
                    break;
                }
            }
        }

        query.Dispose();

        // Alternative method: search by PlayerVisualData component
        if (!hasInventory)
        {
            // Fallback: takes the ghost with PlayerVisualData whose owner is this connection, so
            // another player's ghost is never picked.
            int localId = ShipController.GetLocalNetworkId(entityManager);

            var playerQuery = entityManager.CreateEntityQuery(
                ComponentType.ReadOnly<PlayerVisualData>(),
                ComponentType.ReadOnly<GhostInstance>(),
                ComponentType.ReadOnly<GhostOwner>()
            );

            var players = playerQuery.ToEntityArray(Unity.Collections.Allocator.Temp);

            foreach (var player in players)
            {
                // The local player is the ghost whose owner is this connection
                if (!hasInventory && entityManager.GetComponentData<GhostOwner>(player).NetworkId == localId)
                {
                    playerEntity = player;
                    hasInventory = true;
                    RefreshInventory();
                    break;
                }
            }

            playerQuery.Dispose();
        }
    }

    void ToggleInventory(bool visible)
    {
        isVisible = visible;
        inventoryPanel.SetActive(visible);

        if (visible)
        {
            // Force refresh when opening inventory
            hasLastMinerals = false;
            hasLastItems = false;
            RefreshInventory();

            // Unlock mouse when inventory is open
            Cursor.visible = true;
        }
        else
        {
            // Restore mouse state when inventory closed
            Cursor.visible = false;
        }
    }

    /// <summary>
    /// If the component is missing, the previous credits text stays on screen.
    /// </summary>
    void UpdateCreditsDisplay()
    {
        if (!hasInventory)
            return;

        if (entityManager == null || !entityManager.Exists(playerEntity))
            return;

        if (!entityManager.HasComponent<PlayerInventoryData>(playerEntity))
            return;

        PlayerInventoryData inventory = entityManager.GetComponentData<PlayerInventoryData>(playerEntity);

        // Update Credits display (client only updates, persistence is server-side)
        if (creditsText != null)
        {
            creditsText.text = inventory.Credits.ToString();
        }
    }

    public void RefreshInventory()
    {
        if (!hasInventory)
            return;

        if (entityManager == null || !entityManager.Exists(playerEntity))
            return;

        // Without PlayerMinerals nothing is rebuilt, including saplings.
        if (!entityManager.HasComponent<PlayerMinerals>(playerEntity))
            return;

        PlayerMinerals minerals = entityManager.GetComponentData<PlayerMinerals>(playerEntity);

        // Clear old list
        foreach (Transform child in mineralListContent)
        {
            // Destroy is deferred to the end of the frame, so the old children still exist next to
            // the new slots until then.
            Destroy(child.gameObject);
        }

        // Create a slot for each mineral the player has
        CreateMineralSlot(MineralType.Iron, minerals.Iron);
        CreateMineralSlot(MineralType.Copper, minerals.Copper);
        CreateMineralSlot(MineralType.Gold, minerals.Gold);
        CreateMineralSlot(MineralType.Crystal, minerals.Crystal);
        CreateMineralSlot(MineralType.Diamond, minerals.Diamond);
        CreateMineralSlot(MineralType.Emerald, minerals.Emerald);
        CreateMineralSlot(MineralType.Uranium, minerals.Uranium);
        CreateMineralSlot(MineralType.Titanium, minerals.Titanium);

        // ========= ITEMS (Saplings) =========
        if (entityManager.HasComponent<PlayerItems>(playerEntity))
        {
            PlayerItems items = entityManager.GetComponentData<PlayerItems>(playerEntity);

            // Saplings use "item" slot UI (NOT mineral)
            CreateItemSlot("Saplings", items.Saplings, saplingIcon);
        }

        // Update display (Credits are server-controlled)
        UpdateCreditsDisplay();
    }

    void CreateMineralSlot(MineralType type, int amount)
    {
        // Only show if player has at least 1
        if (amount <= 0)
            return;

        if (mineralSlotPrefab == null)
            return;

        // Instantiate mineral slot prefab (now unified)
        GameObject slot = Instantiate(mineralSlotPrefab, mineralListContent);

        // Find texts
        TMP_Text nameText = slot.transform.Find("MineralName")?.GetComponent<TMP_Text>();
        TMP_Text amountText = slot.transform.Find("Amount")?.GetComponent<TMP_Text>();

        if (nameText != null)
            nameText.text = type.ToString();

        if (amountText != null)
            amountText.text = amount.ToString();

        // Find icon from slot
        Transform iconTransform = slot.transform.Find("Icon");
        Image icon = iconTransform?.GetComponent<Image>();

        if (icon != null)
        {
            // First, try to assign a sprite from dictionary
            if (iconDictionary.TryGetValue(type, out Sprite sprite) && sprite != null)
            {
                icon.sprite = sprite;
                // White leaves the sprite's own colors untinted.
                icon.color = Color.white;
            }
            else
            {
                // No icon assigned, use mineral color
                Color mineralColor = MineralHelper.GetColor(type);
                // With no sprite the Image draws a plain rectangle in the tint color. Because of
                // GenerateMissingIcons, this only happens for types outside its list of eight.
                icon.sprite = null; // Remove sprite to show pure color
                icon.color = mineralColor;
            }
        }
    }

    void CreateItemSlot(string itemName, int amount, Sprite icon)
    {
        // Only show if player has at least 1
        if (amount <= 0)
            return;

        if (itemSlotPrefab == null)
            return;

        // Instantiate item slot prefab
        ItemSlotUI itemSlot = Instantiate(itemSlotPrefab, mineralListContent).GetComponent<ItemSlotUI>();

        if (itemSlot != null)
        {
            itemSlot.Setup(itemName, amount, icon);
        }
        else
        {
            Debug.LogError("[Inventory] ItemSlot prefab has no ItemSlotUI component!");
        }
    }
}
