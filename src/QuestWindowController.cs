/*
 * Shows an NPC's quest offer or a plain greeting in one window. ShowQuest looks the id up in
 * QuestDefinitions, fills the title, description, objectives and rewards, and picks which buttons
 * to show from the NPC's quest status. It falls back to the greeting for a blank id, an unknown
 * definition or a completed quest. currentQuestId and currentNPC are set by ShowQuest and cleared
 * by ShowGreeting and CloseWindow, and Accept only acts while an id is set. Accepting raises
 * AcceptRequested, and the window stays open until OnQuestAcceptResult reports success.
 */
using System;
using TMPro;
using Unity.Collections;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Controls the Quest Window UI display and interactions.
/// Shows quest details, objectives, rewards, and accept/decline/abandon buttons.
/// </summary>
public class QuestWindowController : MonoBehaviour
{
    [Header("Window")]
    [SerializeField] private GameObject questWindow;

    [Header("Quest Information")]
    [SerializeField] private TMP_Text npcNameText;
    [SerializeField] private TMP_Text questTitleText;
    [SerializeField] private TMP_Text questDescriptionText;

    [Header("Objectives")]
    [SerializeField] private TMP_Text objectivesText;

    [Header("Rewards")]
    [SerializeField] private TMP_Text rewardsText;

    [Header("Buttons")]
    [SerializeField] private Button acceptButton;
    [SerializeField] private Button declineButton;
    [SerializeField] private Button abandonButton;

    private const string DefaultGreeting = "Hi how you doing!";

    /// <summary>
    /// Null while the greeting is shown or the window is closed, which turns the Accept click into
    /// a no-op.
    /// </summary>
    private string currentQuestId;
    private NPCInteract currentNPC;

    /// <summary>
    /// Handlers receive the quest id and the NPC's id, or an empty string when there is no NPC.
    /// </summary>
    public event Action<string, string> AcceptRequested;

    private void Awake()
    {
        // The window and all buttons start hidden, so nothing appears until ShowQuest or
        // ShowGreeting opens it.
        if (questWindow != null)
            questWindow.SetActive(false);

        if (acceptButton != null)
            acceptButton.onClick.AddListener(AcceptQuest);

        if (declineButton != null)
            declineButton.onClick.AddListener(CloseWindow);

        if (abandonButton != null)
            abandonButton.onClick.AddListener(AbandonQuest);

        HideAllButtons();
    }

    private void Update()
    {
        if (questWindow == null || !questWindow.activeSelf) return;

        if (Keyboard.current != null && Keyboard.current.escapeKey.wasPressedThisFrame)
            CloseWindow();
    }

    public void ShowQuest(string questId, NPCInteract npc, NPCQuestStatus status)
    {
        if (string.IsNullOrWhiteSpace(questId))
        {
            ShowGreeting(npc);
            return;
        }

        if (!QuestDefinitions.TryGet(new FixedString64Bytes(questId), out QuestDefinition definition))
        {
            Debug.LogWarning($"[QuestWindow] Quest definition not found: {questId}");
            ShowGreeting(npc);
            return;
        }

        currentQuestId = questId;
        currentNPC = npc;

        // This clear is needed because PopulateObjectives appends with +=, so skipping it would
        // stack the previous quest's objectives under the new ones.
        ClearQuestInfo();
        if (npcNameText != null) npcNameText.text = npc != null ? npc.npcName : "";
        if (questTitleText != null) questTitleText.text = definition.QuestName;
        if (questDescriptionText != null) questDescriptionText.text = definition.Description;

        PopulateObjectives(definition);
        PopulateRewards(definition);

        // Every button is hidden first, then only the ones for this status are shown: accept and
        // decline for Available, abandon alone for Active. Any other status opens the window with
        // no buttons.
        HideAllButtons();
        switch (status)
        {
            case NPCQuestStatus.Available:
                if (acceptButton != null) acceptButton.gameObject.SetActive(true);
                if (declineButton != null) declineButton.gameObject.SetActive(true);
                break;
            case NPCQuestStatus.Active:
                if (abandonButton != null) abandonButton.gameObject.SetActive(true);
                break;
            case NPCQuestStatus.Completed:
                // ShowGreeting opens the window itself and resets currentQuestId to null, so the
                // quest text set above is replaced.
                ShowGreeting(npc);
                return;
        }

        if (questWindow != null)
            questWindow.SetActive(true);
    }

    public void ShowGreeting(NPCInteract npc)
    {
        currentQuestId = null;
        currentNPC = npc;

        ClearQuestInfo();
        HideAllButtons();

        if (npcNameText != null) npcNameText.text = npc != null ? npc.npcName : "";
        // The title, objectives and rewards stay empty from ClearQuestInfo, leaving only the NPC
        // name and greeting.
        if (questDescriptionText != null) questDescriptionText.text = DefaultGreeting;

        if (questWindow != null)
            questWindow.SetActive(true);
    }

    private void PopulateObjectives(QuestDefinition definition)
    {
        if (objectivesText == null) return;

        if (definition.Objectives == null) return;
        foreach (var obj in definition.Objectives)
        {
            // Two objectives "A" and "B" give "• A\n• B\n", one bullet line each.
            objectivesText.text += $"• {obj.Description}\n";
        }
    }

    private void PopulateRewards(QuestDefinition definition)
    {
        if (rewardsText == null) return;
        
        rewardsText.text = $"XP: {definition.RewardXP}\n" +
                          $"Credits: {definition.RewardCredits}";
    }

    private void ClearQuestInfo()
    {
        if (questTitleText != null) questTitleText.text = "";
        if (questDescriptionText != null) questDescriptionText.text = "";
        if (objectivesText != null) objectivesText.text = "";
        if (rewardsText != null) rewardsText.text = "";
    }

    private void HideAllButtons()
    {
        if (acceptButton != null) acceptButton.gameObject.SetActive(false);
        if (declineButton != null) declineButton.gameObject.SetActive(false);
        if (abandonButton != null) abandonButton.gameObject.SetActive(false);
    }

    private void AcceptQuest()
    {
        if (string.IsNullOrEmpty(currentQuestId)) return;

        if (AcceptRequested == null)
        {
            Debug.LogWarning("[QuestWindow] No quest acceptance handler connected.");
            return;
        }

        // The window is left open here and closes only when OnQuestAcceptResult(true) arrives.
        AcceptRequested.Invoke(currentQuestId, currentNPC != null ? currentNPC.npcId : "");
    }

    private void AbandonQuest()
    {
        CloseWindow();
    }

    public void OnQuestAcceptResult(bool success)
    {
        if (success)
        {
            CloseWindow();
        }
        else
        {
            // On rejection the window keeps its state and buttons, so Accept can be pressed again.
            Debug.LogWarning("[QuestWindow] Server rejected quest acceptance.");
        }
    }

    public void CloseWindow()
    {
        if (questWindow != null)
            questWindow.SetActive(false);

        currentQuestId = null;
        currentNPC = null;
        HideAllButtons();
    }

    private void OnDestroy()
    {
        // Removes the same three listeners that Awake added.
        if (acceptButton != null)
            acceptButton.onClick.RemoveListener(AcceptQuest);

        if (declineButton != null)
            declineButton.onClick.RemoveListener(CloseWindow);

        if (abandonButton != null)
            abandonButton.onClick.RemoveListener(AbandonQuest);
    }
}
