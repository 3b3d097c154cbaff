// The scene, NPC part: the NPC spawner with its ghost prefab and entries and the tree registry with
// its tree ghost prefabs (subscene); the NPC prefabs, also the client's Resources/NPC visuals; the
// server's navmesh loader; the client's NPC visual spawner, prompt, interaction panel and inventory.
using System.Collections.Generic;
using Forestry;
using NPCSystem;
using TMPro;
using Unity.NetCode;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static partial class Scene
{
    // Seconds a planted tree takes to grow from ScaleMin to ScaleMax, in GrowthSteps steps.
    public const float TreeGrowthSeconds = 30f;
    /// <summary>
    /// TreeGrowthSeconds and TreeGrowthSteps are passed to each tree prefab's growth authoring in
    /// Tree().
    /// </summary>
    public const int TreeGrowthSteps = 5;

    static partial void SubsceneNpc(List<GameObject> subscene)
    {
        // One NPC ghost prefab is shared by every spawn entry below.
        var ghost = EngineLoop.CreatePrefab("NPCGhost");
        ghost.AddComponent<GhostAuthoringComponent>();
        ghost.AddComponent<NPCGhostAuthoring>();
        ghost.AddComponent<NPCStatsAuthoring>();
        ghost.AddComponent<NPCAnimationStateAuthoring>();

        // The spawner object sits at SpawnPoint, while each NPC appears at the position in its own
        // entry.
        var spawner = Authoring(subscene, "NPCSpawner", SpawnPoint).AddComponent<NPCSpawner>();
        spawner.npcGhostPrefab = ghost;
        // All NPCs share one marker prefab.
        var marker = EngineLoop.CreatePrefab("NPCMarker");
        // Six NPCs, with rotations in degrees around Y. Only the Wanderer has a roam radius (4 m),
        // which makes it the only roamer. Only Jack has a quest id.
        spawner.npcPrefabs = new[]
        {
            Npc("Reeya", NPCInteract.NPCType.MineralTrader, "npc_reeya", "", new Vector3(374f, Ground, 300f), 90f, marker,
                "Minerals bought and sold."),
            Npc("Jack", NPCInteract.NPCType.QuestGiver, "npc_jack", "a_message_for_father", new Vector3(386f, Ground, 300f), 270f, marker,
                "Have you seen my father?"),
            Npc("Jack's Father", NPCInteract.NPCType.QuestGiver, "npc_jack_father", "", new Vector3(386f, Ground, 310f), 180f, marker,
                "Good day, traveller."),
            Npc("Forester", NPCInteract.NPCType.Profession, "npc_forester", "", new Vector3(380f, Ground, 306f), 180f, marker,
                "Would you like 20 saplings to plant?"),
            Npc("Shipwright", NPCInteract.NPCType.ShipTrader, "npc_shipwright", "", new Vector3(374f, Ground, 310f), 180f, marker,
                "Ships for sale."),
            Npc("Wanderer", NPCInteract.NPCType.LoreTeller, "npc_wanderer", "", new Vector3(380f, Ground, 292f), 0f, marker,
                "The road is long.", roamRadius: 4f),
        };

        // The registry sits at the origin and offers two tree kinds: Oak as Medium and Pine as
        // Large.
        var registry = Authoring(subscene, "TreeRegistry", Vector3.zero).AddComponent<TreeRegistryAuthoring>();
        registry.treePrefabs = new[] { Tree("Oak", TreeTypeEnum.Medium), Tree("Pine", TreeTypeEnum.Large) };
    }

    /// <summary>An NPC prefab (its NPCInteract read by the spawner's baker, and the client's visual of that name) and its spawn entry.</summary>
    static NPCSpawnEntry Npc(string name, NPCInteract.NPCType type, string npcId, string questId, Vector3 position, float rotationY,
        GameObject marker, string welcome, float roamRadius = 0f)
    {
        // The NPC's name is used as the prefab name, its npcName and its resource path, for
        // example "NPC/Reeya".
        var prefab = EngineLoop.CreatePrefab(name);
        var interact = prefab.AddComponent<NPCInteract>();
        interact.npcType = type;
        interact.npcName = name;
        interact.npcId = npcId;
        interact.questId = questId;
        interact.welcomeMessage = welcome;
        // The animator is given a new, empty controller.
        prefab.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController();
        prefab.AddComponent<NPCAnimation>();
        prefab.AddComponent<NPCMarker>().markerPrefab = marker;
        EngineLoop.RegisterResource("NPC/" + name, prefab);
        // A roam radius above zero makes the NPC a roamer. The default of 0 keeps it static.
        var movement = roamRadius > 0f ? NPCMovementType.Roamer : NPCMovementType.Static;
        // Every NPC moves at 1.5 and has a single spawn point.
        return new NPCSpawnEntry
        {
            prefab = prefab,
            moveSpeed = 1.5f,
            spawnPoints = new[] { new NPCSpawnPoint { position = position, rotationY = rotationY, movementType = movement, roamRadius = roamRadius } },
        };
    }

    static GameObject Tree(string name, TreeTypeEnum type)
    {
        var tree = EngineLoop.CreatePrefab(name);
        tree.AddComponent<GhostAuthoringComponent>();
        var growth = tree.AddComponent<TreeGrowthAuthoring>();
        // The growth duration is set in hours, so the seconds are converted: 30 / 3600 is about
        // 0.00833 h.
        growth.growthDurationHours = TreeGrowthSeconds / 3600f;
        growth.growthSteps = TreeGrowthSteps;
        growth.treeType = type;
        return tree;
    }

    static partial void ServerNpc()
    {
        var navMesh = new GameObject("ServerNavMesh");
        // The object stays inactive while its navMeshData is set. Components on an inactive object
        // do not get Awake or OnEnable, so the loader first starts when the object is activated
        // with its data already in place.
        navMesh.SetActive(false);
        Set(navMesh.AddComponent<ServerNavMeshLoader>(), "navMeshData",
            new NavMeshData { sourceBounds = new Bounds { center = new Vector3(500f, Ground, 500f), extents = new Vector3(500f, 0f, 500f) } });
        navMesh.SetActive(true);
    }

    static partial void ClientNpc()
    {
        Make("NPCVisuals").AddComponent<NPCVisualSpawnSystem>();

        var prompt = Make("Prompt").AddComponent<InteractionPrompt>();
        prompt.promptPanel = Make("Prompt/Panel");
        prompt.promptText = Text("Prompt/Panel/Text");

        var panel = Make("Interaction").AddComponent<InteractionPanel>();
        panel.panel = Make("Interaction/Panel");
        panel.titleText = Text("Interaction/Panel/Title");
        panel.messageText = Text("Interaction/Panel/Message");
        // Both buttons start with empty labels. Their text components are read from the Text child
        // under each button.
        panel.button1 = Button("Interaction/Panel/Button1", "");
        panel.button1Text = Find("Interaction/Panel/Button1/Text").GetComponent<TextMeshProUGUI>();
        panel.button2 = Button("Interaction/Panel/Button2", "");
        panel.button2Text = Find("Interaction/Panel/Button2/Text").GetComponent<TextMeshProUGUI>();

        var inventory = Make("Inventory").AddComponent<PlayerInventoryUI>();
        inventory.inventoryPanel = Make("Inventory/Panel");
        inventory.creditsText = Text("Inventory/Panel/Credits");
        inventory.mineralListContent = Make("Inventory/Panel/List").transform;
        // The inventory gets no mineral icons. Saplings get a blank 32 x 32 sprite.
        inventory.mineralIcons = new MineralIcon[0];
        inventory.saplingIcon = Sprite.Create(new Texture2D(32, 32, TextureFormat.RGBA32, false), new Rect(0, 0, 32, 32), new Vector2(0.5f, 0.5f));
        var mineralSlot = EngineLoop.CreatePrefab("MineralSlot");
        SlotChild<TextMeshProUGUI>(mineralSlot, "MineralName");
        SlotChild<TextMeshProUGUI>(mineralSlot, "Amount");
        SlotChild<Image>(mineralSlot, "Icon");
        inventory.mineralSlotPrefab = mineralSlot;
        var itemSlot = EngineLoop.CreatePrefab("ItemSlot");
        // The item slot's ItemSlotUI fields are wired to its own Name, Amount and Icon children.
        var item = itemSlot.AddComponent<ItemSlotUI>();
        Set(item, "itemNameText", SlotChild<TextMeshProUGUI>(itemSlot, "Name"));
        Set(item, "amountText", SlotChild<TextMeshProUGUI>(itemSlot, "Amount"));
        Set(item, "iconImage", SlotChild<Image>(itemSlot, "Icon"));
        inventory.itemSlotPrefab = itemSlot;
    }

    /// <summary>A named child of a slot prefab with one component, as the UI finds it by name.</summary>
    static T SlotChild<T>(GameObject slot, string name) where T : Component
    {
        var child = EngineLoop.CreatePrefab(name);
        // The child is parented with worldPositionStays set to false, so it keeps its local
        // position under the slot.
        child.transform.SetParent(slot.transform, false);
        // The new component is returned so callers can wire it into a UI field or set its text.
        return child.AddComponent<T>();
    }
}
