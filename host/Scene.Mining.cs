// The scene, mining part: two deposits of different minerals a short walk from the spawn, clear of the
// NPCs (subscene; placed ghosts, so the client sees what a deposit holds), and the trader's window
// with its slot prefab and mineral icons (client).
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using Unity.NetCode;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    static partial void SubsceneMining(List<GameObject> subscene)
    {
        // West of the spawn, beyond Reeya and the Shipwright (7 m or more from any NPC and away from
        // the elevator), so that their 3 m mining range and the NPCs' 3 m talking range never meet.
        Deposit(subscene, "IronDeposit", 1, MineralType.Iron, new Vector3(367f, Ground, 310f));
        Deposit(subscene, "GoldDeposit", 2, MineralType.Gold, new Vector3(360f, Ground, 304f));
    }

    static void Deposit(List<GameObject> subscene, string name, int resourceId, MineralType type, Vector3 position)
    {
        var deposit = Authoring(subscene, name, position);
        deposit.AddComponent<GhostAuthoringComponent>();
        var generator = deposit.AddComponent<CrystalGeneratorAuthoring>();
        generator.resourceId = resourceId;
        generator.mineralType = type;
        generator.detectionRadius = 3f;
    }

    static partial void ClientMining()
    {
        var ui = Make("Trading").AddComponent<TradingUI>();
        ui.tradingPanel = Make("Trading/Panel");
        ui.closeButton = Button("Trading/Panel/CloseButton", "Close");
        ui.titleText = Text("Trading/Panel/Title");
        ui.creditsText = Text("Trading/Panel/Credits");
        ui.mineralListContent = Make("Trading/Panel/List").transform;
        var slot = EngineLoop.CreatePrefab("Slot");
        SlotChild<TextMeshProUGUI>(slot, "MineralName");
        SlotChild<TextMeshProUGUI>(slot, "Amount");
        SlotChild<Image>(slot, "MineralIcon");
        foreach (var label in new[] { "Sell", "Buy" })
            SlotChild<TextMeshProUGUI>(SlotChild<Button>(slot, label).gameObject, "Text").text = label;
        ui.tradingSlotPrefab = slot;

        ui.transactionPanel = Make("Trading/Transaction");
        ui.transactionMineralName = Text("Trading/Transaction/Mineral");
        ui.transactionMineralIcon = Make("Trading/Transaction/Icon").AddComponent<Image>();
        ui.transactionPriceLabel = Text("Trading/Transaction/Price");
        ui.amountSlider = Make("Trading/Transaction/Amount").AddComponent<Slider>();
        Set(ui.amountSlider, "m_WholeNumbers", true);
        ui.amountValueText = Text("Trading/Transaction/AmountValue");
        ui.totalPriceText = Text("Trading/Transaction/Total");
        ui.confirmButton = Button("Trading/Transaction/ConfirmButton", "Confirm");
        ui.cancelButton = Button("Trading/Transaction/CancelButton", "Cancel");
        ui.mineralIcons = Enum.GetValues(typeof(MineralType)).Cast<MineralType>().Select(type => new TradingUI.MineralIcon
        {
            mineralName = type.ToString(),
            mineralType = type,
            icon = Sprite.Create(new Texture2D(32, 32, TextureFormat.RGBA32, false), new Rect(0, 0, 32, 32), new Vector2(0.5f, 0.5f)),
        }).ToArray();
    }
}
