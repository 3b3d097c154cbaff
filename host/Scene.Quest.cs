// The scene, quest part: the client's quest store and, on the player canvas, the quest HUD, the
// quest log with its list, details and entry prefab, and the quest window with its accept sender.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    static partial void ClientQuest()
    {
        // The client's store of synced quests, there before the first sync arrives.
        Make("QuestClientBuffer").AddComponent<QuestClientBuffer>();
        var hud = Make("Player/QuestHUD").AddComponent<QuestHUD>();
        hud.panel = Make("Player/QuestHUD/Panel");
        hud.questNameText = Text("Player/QuestHUD/Panel/Name");
        hud.objectiveText = Text("Player/QuestHUD/Panel/Objective");
        hud.progressFill = Make("Player/QuestHUD/Panel/ProgressFill").AddComponent<Image>();

        var log = Make("Player/QuestLog").AddComponent<QuestLogUI>();
        log.questLogPanel = Make("Player/QuestLog/Panel");
        log.questListContainer = Make("Player/QuestLog/Panel/List").transform;
        log.detailsPanel = Make("Player/QuestLog/Panel/Details");
        log.questNameText = Text("Player/QuestLog/Panel/Details/Name");
        log.questDescriptionText = Text("Player/QuestLog/Panel/Details/Description");
        log.objectivesText = Text("Player/QuestLog/Panel/Details/Objectives");
        log.rewardsText = Text("Player/QuestLog/Panel/Details/Rewards");
        var entry = EngineLoop.CreatePrefab("QuestEntry");
        var entryUI = entry.AddComponent<QuestEntryUI>();
        // The button sits on the entry's root, so a click anywhere on the entry counts.
        entryUI.clickButton = entry.AddComponent<Button>();
        entryUI.questNameText = SlotChild<TextMeshProUGUI>(entry, "Name");
        // The RectTransform only creates the named child; the icon is its GameObject.
        entryUI.trackedIcon = SlotChild<RectTransform>(entry, "Tracked").gameObject;
        log.questEntryPrefab = entry;

        var window = Make("Player/QuestWindow");
        var controller = window.AddComponent<QuestWindowController>();
        window.AddComponent<QuestAcceptClientSender>();
        // The controller shows and hides the Panel child. Its own object stays active, so the
        // controller keeps running while the window is hidden.
        Set(controller, "questWindow", Make("Player/QuestWindow/Panel"));
        Set(controller, "npcNameText", Text("Player/QuestWindow/Panel/NpcName"));
        Set(controller, "questTitleText", Text("Player/QuestWindow/Panel/Title"));
        Set(controller, "questDescriptionText", Text("Player/QuestWindow/Panel/Description"));
        Set(controller, "objectivesText", Text("Player/QuestWindow/Panel/Objectives"));
        Set(controller, "rewardsText", Text("Player/QuestWindow/Panel/Rewards"));
        Set(controller, "acceptButton", Button("Player/QuestWindow/Panel/AcceptButton", "Accept"));
        Set(controller, "declineButton", Button("Player/QuestWindow/Panel/DeclineButton", "Decline"));
        Set(controller, "abandonButton", Button("Player/QuestWindow/Panel/AbandonButton", "Abandon"));
    }
}
