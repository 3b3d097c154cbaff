using UnityEngine;
using TMPro;
using Unity.Entities;
using Unity.NetCode;
using Unity.Collections;
using System.Collections.Generic;

/// <summary>
/// Simple multi-quest log UI - lists all active quests
/// Click a quest to start tracking it in HUD
/// </summary>
public class QuestLogUI : MonoBehaviour
{
    [Header("UI Panels")]
    public GameObject questLogPanel; // Main panel with quest list
    public GameObject questEntryPrefab;
    public Transform questListContainer;
    
    [Header("Details Panel")]
    public GameObject detailsPanel; // Shows on right when quest selected
    public TextMeshProUGUI questNameText;
    public TextMeshProUGUI questDescriptionText;
    public TextMeshProUGUI objectivesText; // Multi-objective support
    public TextMeshProUGUI rewardsText;
    
    [Header("Settings")]
    public bool startClosed = true;
    
    /// <summary>
    /// Entries are destroyed and rebuilt on every refresh, so no entry outlives one refresh cycle.
    /// </summary>
    private List<GameObject> questEntries = new List<GameObject>();
    private QuestEntryUI currentTrackedEntry;
    /// <summary>
    /// Survives rebuilds; it is how the tracked state is reapplied to the new entry with the same
    /// quest id.
    /// </summary>
    private string trackedQuestId = ""; // Currently tracked quest
    private float refreshTimer;
    /// <summary>
    /// Seconds between list rebuilds while the log is open.
    /// </summary>
    private float refreshRate = 1f;
    
    void Start()
    {
        if (questLogPanel != null) questLogPanel.SetActive(!startClosed);
        if (detailsPanel != null) detailsPanel.SetActive(false);
        
        // Ensure client buffer exists
        QuestClientBuffer.EnsureInstance();
    }
    
    void Update()
    {
        // Don't hijack keyboard input when the chat box is focused — "L" is a
        // common letter and would silently steal every keystroke from the player.
        bool chatFocused = ChatUIManager.Instance != null
                           && ChatUIManager.Instance.IsChatFocused();
        // Keyboard.current is null when no keyboard is present.
        if (!chatFocused && UnityEngine.InputSystem.Keyboard.current != null
            && UnityEngine.InputSystem.Keyboard.current.lKey.wasPressedThisFrame)
        {
            ToggleQuestLog();
        }
        
        // Auto-refresh quest list while open
        if (questLogPanel != null && questLogPanel.activeSelf)
        {
            // The timer only advances while the panel is open, so a closed log does no rebuilding.
            refreshTimer += Time.deltaTime;
            if (refreshTimer >= refreshRate)
            {
                refreshTimer = 0f;
                RefreshQuestList();
            }
        }
    }
    
    private void RefreshQuestList()
    {
        // Clear existing entries
        foreach (var entry in questEntries)
        {
            // Destroy is deferred to the end of the frame, so the old entries still exist while
            // the new ones are added below.
            if (entry != null) Destroy(entry);
        }
        questEntries.Clear();
        
        if (QuestClientBuffer.Instance == null) return;
        
        // Get current player name
        string playerName = GetPlayerName();
        // Without the local player's name the list stays empty.
        if (string.IsNullOrEmpty(playerName)) return;
        
        // Get all active quests for THIS PLAYER only
        var allQuests = QuestClientBuffer.Instance.GetAllQuestsForPlayer(playerName);
        foreach (var questData in allQuests)
        {
            // Inactive quests get no entry. A quest without an objective list gets one objective
            // built from its scalar fields, complete once current reaches required, so 0/0 shows
            // as complete.
            if (questData.IsActive)
            {
                // Create objectives list (convert from QuestClientBuffer's internal format)
                var objectives = new List<ObjectiveUIData>();
                
                // If we have real objectives from the server, use them
                if (questData.Objectives != null && questData.Objectives.Count > 0)
                {
                    foreach (var obj in questData.Objectives)
                    {
                        objectives.Add(new ObjectiveUIData
                        {
                            objectiveId = obj.ObjectiveId,
                            description = obj.Description,
                            currentAmount = obj.CurrentAmount,
                            requiredAmount = obj.RequiredAmount,
                            isComplete = obj.IsComplete
                        });
                    }
                }
                else
                {
                    // Fallback for old data or broadcasts: use the primary scalar fields
                    objectives.Add(new ObjectiveUIData
                    {
                        objectiveId = questData.QuestId,
                        description = questData.ObjectiveDesc,
                        currentAmount = questData.CurrentObjective,
                        requiredAmount = questData.RequiredObjective,
                        isComplete = questData.CurrentObjective >= questData.RequiredObjective
                    });
                }
                
                // Create quest entry
                GameObject entryObj = Instantiate(questEntryPrefab, questListContainer);
                // Only instances with a QuestEntryUI are set up and kept in questEntries.
                var entryUI = entryObj.GetComponent<QuestEntryUI>();
                if (entryUI != null)
                {
                    entryUI.Setup(questData.QuestId, questData.QuestName, questData.QuestDescription, 
                        objectives, questData.RewardXP, questData.RewardCredits, this);
                    
                    // Auto-track the FIRST quest found if we aren't already tracking one
                    if (string.IsNullOrEmpty(trackedQuestId))
                    {
                        // Which quest counts as first follows the order GetAllQuestsForPlayer
                        // returns. Tracking also pushes the id to the HUD and opens the details
                        // panel.
                        SelectAndTrackQuest(questData.QuestId, questData.QuestName, questData.QuestDescription, 
                            objectives, questData.RewardXP, questData.RewardCredits, entryUI);
                    }
                    
                    // Keep it tracked if it was the one we were tracking
                    if (trackedQuestId == questData.QuestId)
                    {
                        // Re-marks the rebuilt entry and points currentTrackedEntry at it, since
                        // the previous instance was destroyed above.
                        entryUI.SetTracked(true);
                        currentTrackedEntry = entryUI;
                    }
                    
                    questEntries.Add(entryObj);
                }
            }
        }
    }
    
    /// <summary>
    /// Select and track a quest - shows details and starts HUD tracking
    /// </summary>
    public void SelectAndTrackQuest(string questId, string name, string description, List<ObjectiveUIData> objectives, int xp, int credits, QuestEntryUI entryUI)
    {
        // Track the quest
        TrackQuest(questId, entryUI);
        
        // Show details panel
        if (detailsPanel != null) detailsPanel.SetActive(true);
        
        // Update details
        if (questNameText != null) questNameText.text = name;
        if (questDescriptionText != null) questDescriptionText.text = description;
        
        if (objectivesText != null)
        {
            string objText = "";
            foreach(var obj in objectives)
            {
                string status = obj.isComplete ? "✓" : "○";
                // Each objective becomes one line, e.g. "○ Collect ore: 3/5"; finished ones get
                // "✓".
                objText += $"{status} {obj.description}: {obj.currentAmount}/{obj.requiredAmount}\n";
            }
            objectivesText.text = objText;
        }
        
        // With 100 XP and 50 credits this reads three lines: "Rewards:", "100 XP", "50 Credits".
        if (rewardsText != null) rewardsText.text = $"Rewards:\n{xp} XP\n{credits} Credits";
    }
    
    /// <summary>
    /// Track a quest - show in HUD
    /// </summary>
    private void TrackQuest(string questId, QuestEntryUI entryUI)
    {
        // Untrack previous quest
        if (currentTrackedEntry != null)
        {
            // Must run before currentTrackedEntry is overwritten, or the old entry keeps its
            // tracked icon.
            currentTrackedEntry.SetTracked(false);
        }
        
        // Track new quest
        trackedQuestId = questId;
        currentTrackedEntry = entryUI;
        
        if (entryUI != null)
        {
            entryUI.SetTracked(true);
        }
        
        // Update HUD
        var questHUD = FindFirstObjectByType<QuestHUD>();
        // The HUD is looked up on each call; with none in the scene only the log's own state
        // changes.
        if (questHUD != null)
        {
            questHUD.SetTrackedQuest(questId);
            questHUD.ShowHUD(); // Ensure HUD is visible
        }
    }
    
    private void ToggleQuestLog()
    {
        if (questLogPanel != null)
        {
            questLogPanel.SetActive(!questLogPanel.activeSelf);
        }
        
        // Refresh when opening
        if (questLogPanel != null && questLogPanel.activeSelf)
        {
            refreshTimer = refreshRate; // Force immediate refresh
            RefreshQuestList();
        }
    }
    
    private string GetPlayerName()
    {
        foreach (var world in World.All)
        {
            if (world.IsCreated && world.IsClient())
            {
                var em = world.EntityManager;
                var myNetIdQuery = em.CreateEntityQuery(ComponentType.ReadOnly<NetworkId>());
                // Worlds without a NetworkId entity have no connection yet and are skipped.
                if (myNetIdQuery.IsEmptyIgnoreFilter) 
                {
                    myNetIdQuery.Dispose();
                    continue;
                }
                
                // GetSingleton expects exactly one NetworkId entity in the world.
                var myNetId = myNetIdQuery.GetSingleton<NetworkId>().Value;
                myNetIdQuery.Dispose();

                var query = em.CreateEntityQuery(ComponentType.ReadOnly<GhostOwner>(), ComponentType.ReadOnly<CharacterSelectionData>());
                var entities = query.ToEntityArray(Allocator.Temp);
                foreach (var entity in entities)
                {
                    var ghostOwner = em.GetComponentData<GhostOwner>(entity);
                    if (ghostOwner.NetworkId == myNetId)
                    {
                        var data = em.GetComponentData<CharacterSelectionData>(entity);
                        string playerName = data.CharacterName.ToString();
                        entities.Dispose();
                        query.Dispose();
                        return playerName;
                    }
                }
                entities.Dispose();
                query.Dispose();
            }
        }
        
        // Empty when no client world has the local player's character yet.
        return "";
    }
}
