// The scene, ship part: the ShipDatabase asset (Resources/ShipDatabase), the ship ghost prefabs with
// the ShipPrefabBaker that lists them and the landing pad (subscene); the client's BoardingSystem,
// ShipController and the shipyard window (ShipTradingUI) with its row prefabs.
using System.Collections.Generic;
using TMPro;
using Unity.NetCode;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    // North of the NPCs, over 23 m from each of them and from the deposits: BoardingSystem offers
    // boarding within 20 m of a ship, and E at an NPC (3 m) or a deposit must not board as well.
    public static readonly Vector3 LandingPad = new Vector3(380f, Ground, 333f);

    static partial void SubsceneShip(List<GameObject> subscene)
    {
        var database = ScriptableObject.CreateInstance<ShipDatabase>();
        database.name = "ShipDatabase";
        database.ships.Add(Ship("fighter_01", "Viper", ShipClass.Fighter, 5000, 2500, 100f, 50f, 15f, 10f));
        database.ships.Add(Ship("freighter_01", "Mule", ShipClass.Freighter, 8000, 4000, 250f, 80f, 9f, 200f));
        database.ships.Add(Ship("explorer_01", "Pathfinder", ShipClass.Explorer, 12000, 6000, 150f, 120f, 12f, 60f));
        EngineLoop.RegisterResource("ShipDatabase", database);

        var baker = Authoring(subscene, "ShipPrefabs", Vector3.zero).AddComponent<ShipPrefabBaker>();
        baker.shipPrefabs = database.ships.ConvertAll(s => new ShipPrefabBaker.ShipPrefabEntry { shipID = s.shipID, ghostPrefab = s.shipPrefab }).ToArray();
        Authoring(subscene, "LandingPad", LandingPad).AddComponent<LandingPadAuthoring>();
    }

    /// <summary>A ship of the database with its ghost prefab (a blank placeholder named by its id).</summary>
    static ShipDefinition Ship(string id, string name, ShipClass shipClass, int buy, int sell, float health, float shield, float speed, float cargo)
    {
        var prefab = EngineLoop.CreatePrefab(id);
        prefab.AddComponent<GhostAuthoringComponent>();
        prefab.AddComponent<ShipGhostAuthoring>().defaultShipID = id;
        return new ShipDefinition
        {
            shipID = id, shipName = name, shipClass = shipClass, buyPrice = buy, sellPrice = sell,
            maxHealth = health, maxShield = shield, maxSpeed = speed, cargoCapacity = cargo, shipPrefab = prefab,
        };
    }

    static partial void ClientShip()
    {
        Make("Boarding").AddComponent<BoardingSystem>();
        Make("ShipController").AddComponent<ShipController>();

        var ui = Make("ShipTrading").AddComponent<ShipTradingUI>();
        ui.shipTradingPanel = Make("ShipTrading/Panel");
        ui.shipTradingPanel.AddComponent<Canvas>();
        ui.titleText = Text("ShipTrading/Panel/Title");
        ui.creditsText = Text("ShipTrading/Panel/Credits");
        ui.closeButton = Button("ShipTrading/Panel/CloseButton", "Close");
        ui.buyTabButton = Button("ShipTrading/Panel/BuyTab", "Buy");
        ui.sellTabButton = Button("ShipTrading/Panel/SellTab", "Sell");
        ui.recallTabButton = Button("ShipTrading/Panel/RecallTab", "Recall");
        ui.buyTabHighlight = Make("ShipTrading/Panel/BuyTab/Highlight");
        ui.sellTabHighlight = Make("ShipTrading/Panel/SellTab/Highlight");
        ui.recallTabHighlight = Make("ShipTrading/Panel/RecallTab/Highlight");
        ui.buyPanel = Make("ShipTrading/Panel/Buy");
        ui.shipListContent = Make("ShipTrading/Panel/Buy/List").transform;
        ui.sellPanel = Make("ShipTrading/Panel/Sell");
        ui.playerShipListContent = Make("ShipTrading/Panel/Sell/List").transform;
        ui.recallPanel = Make("ShipTrading/Panel/Recall");
        ui.recallListContent = Make("ShipTrading/Panel/Recall/List").transform;
        ui.shipListingPrefab = ShipRow("ShipListing", "BuyButton", "Buy", "PriceAmount");
        ui.playerShipListingPrefab = ShipRow("OwnedShipListing", "SellButton", "Sell", "PriceAmount", "ShipStats");
        ui.recallListingPrefab = ShipRow("RecallListing", "RecallButton", "Recall");

        ui.transactionPanel = Make("ShipTrading/Panel/Transaction");
        ui.transactionShipName = Text("ShipTrading/Panel/Transaction/ShipName");
        ui.transactionShipIcon = Make("ShipTrading/Panel/Transaction/ShipIcon").AddComponent<Image>();
        ui.transactionShipStats = Text("ShipTrading/Panel/Transaction/Stats");
        ui.transactionPriceText = Text("ShipTrading/Panel/Transaction/Price");
        ui.confirmButton = Button("ShipTrading/Panel/Transaction/ConfirmButton", "Confirm");
        ui.cancelButton = Button("ShipTrading/Panel/Transaction/CancelButton", "Cancel");
    }

    /// <summary>A row prefab of a ship list: the named children ShipTradingUI fills, and its button.</summary>
    static GameObject ShipRow(string name, string button, string label, params string[] texts)
    {
        var row = EngineLoop.CreatePrefab(name);
        SlotChild<TextMeshProUGUI>(row, "ShipName");
        SlotChild<TextMeshProUGUI>(row, "ShipClass");
        foreach (var text in texts) SlotChild<TextMeshProUGUI>(row, text);
        SlotChild<Image>(row, "ShipIcon");
        SlotChild<TextMeshProUGUI>(SlotChild<Button>(row, button).gameObject, "Text").text = label;
        return row;
    }
}
