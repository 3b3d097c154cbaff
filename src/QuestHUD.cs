using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Unity.Entities;
using Unity.NetCode;
using Unity.Collections;
public class QuestHUD : MonoBehaviour
{
    [Header("UI Elements")]
    public GameObject panel;
    public TextMeshProUGUI questNameText;
    public TextMeshProUGUI objectiveText;
    public Image progressFill;
    
    [Header("Settings")]
    public bool startVisible = true;

    private EntityManager entityManager;
    private Entity playerEntity;
    private float refreshTimer;
    private float refreshRate = 0.5f; // Twice per second
    private bool isVisible = true;
    private string _lastQuestId = "";
    /// <summary>
    /// Starts at -1 so the first read of any non-negative XP differs and forces a refresh.
    /// </summary>
    private int _lastXP = -1;
    private string trackedQuestId = ""; // Currently tracked quest - FOR DISPLAY
    void Start()
    {
        isVisible = startVisible;
        if (panel != null)
            panel.SetActive(isVisible);
        
        FindPlayerEntity();
        RefreshQuestDisplay();
    }
    
    void Update()
    {
        // Find entity if not found
        if (playerEntity == Entity.Null || entityManager == null)
        {
            // Retried every frame until a ghost owned by the local connection is found.
            FindPlayerEntity();
            if (playerEntity == Entity.Null || entityManager == null) 
            {
                CheckBufferForQuest();
                return;
            }
        }
        
        // Check for XP or quest ID changes (these propagate from server, so we force refresh)
        if (entityManager.HasComponent<CharacterSelectionData>(playerEntity))
        {
            var data = entityManager.GetComponentData<CharacterSelectionData>(playerEntity);
            string currentQid = data.ActiveQuestId.ToString();
            int currentXP = data.PlayerCurrentXP;
            
            // An id or XP change redraws at once instead of waiting up to half a second for the
            // timer.
            if (currentQid != _lastQuestId || currentXP != _lastXP)
            {
                _lastQuestId = currentQid;
                _lastXP = currentXP;
                RefreshQuestDisplay();
            }
        }
        
        // Periodic refresh for progress updates
        refreshTimer += Time.deltaTime;
        // Progress counts can change without either value changing, so the display is also redrawn
        // every refreshRate seconds.
        if (refreshTimer >= refreshRate)
        {
            refreshTimer = 0f;
            RefreshQuestDisplay();
        }
    }

    /// <summary>
    /// Show the quest HUD
    /// </summary>
    public void ShowHUD()
    {
        if (!isVisible)
        {
            isVisible = true;
            if (panel != null) panel.SetActive(true);
        }
        RefreshQuestDisplay();
    }
    
    private void FindPlayerEntity()
    {
        foreach (var world in World.All)
        {
            // Only client worlds are searched; the first entity whose ghost owner matches the local
            // network id is taken.
            if (world.IsCreated && world.IsClient())
            {
                entityManager = world.EntityManager;
                var query = entityManager.CreateEntityQuery(ComponentType.ReadOnly<GhostOwner>(), ComponentType.ReadOnly<CharacterSelectionData>());
                var entities = query.ToEntityArray(Allocator.Temp);
                int localNetworkId = GetLocalNetworkId();
                foreach (var entity in entities)
                {
                    if (entityManager.HasComponent<GhostOwner>(entity))
                    {
                        var ghostOwner = entityManager.GetComponentData<GhostOwner>(entity);
                        if (ghostOwner.NetworkId == localNetworkId)
                        {
                            playerEntity = entity;
                            query.Dispose();
                            return;
                        }
                    }
                }
                query.Dispose();
            }
        }
    }

    private int GetLocalNetworkId()
    {
        foreach (var world in World.All)
        {
            if (world.IsCreated && world.IsClient())
            {
                var em = world.EntityManager;
                var query = em.CreateEntityQuery(typeof(NetworkId));
                if (!query.IsEmptyIgnoreFilter)
                {
                    // GetSingleton expects exactly one NetworkId entity in the world.
                    var networkId = query.GetSingleton<NetworkId>();
                    query.Dispose();
                    return networkId.Value;
                }
                query.Dispose();
            }
        }
        // 0 when no client world has a connection yet.
        return 0;
    }

    /// <summary>
    /// Refresh quest display from QuestClientBuffer
    /// PURE BUFFER DRIVEN - No local tracking
    /// </summary>
    public void RefreshQuestDisplay()
    {
        // Get player name for buffer lookup
        string playerName = GetPlayerName();
        if (string.IsNullOrEmpty(playerName) || QuestClientBuffer.Instance == null)
        {
            return;
        }
        
        // If we have explicit tracking, show it
        if (!string.IsNullOrEmpty(trackedQuestId))
        {
            // A tracked quest takes priority over the buffer's first active quest.
            var quest = QuestClientBuffer.Instance.GetQuest(playerName, trackedQuestId);
            if (quest != null && quest.IsActive)
            {
                // Show multi-objective HUD if supported
                if (quest.Objectives != null && quest.Objectives.Count > 0)
                {
                    // Shows the first unfinished objective, or the first one when all are
                    // complete, so the panel never goes blank while the quest is still active.
                    var obj = quest.Objectives.Find(o => !o.IsComplete);
                    if (obj == null) obj = quest.Objectives[0];
                    
                    ShowQuestUI(quest.QuestName, obj.CurrentAmount, obj.RequiredAmount, obj.Description);
                }
                else
                {
                    ShowQuestUI(quest.QuestName, quest.CurrentObjective, quest.RequiredObjective, quest.ObjectiveDesc);
                }
                return;
            }
            else
            {
                // Tracked quest disappeared from buffer? Clear it
                trackedQuestId = "";
                // After dropping a tracked quest that left the buffer, fall back to whatever
                // active quest the buffer reports, or hide.
                CheckBufferForQuest();
                return;
            }
        }
        
        // Fallback: auto-discover from buffer if nothing tracked
        CheckBufferForQuest();
    }
    
    /// <summary>
    /// Check QuestClientBuffer for active quest data
    /// </summary>
    private void CheckBufferForQuest()
    {
        if (QuestClientBuffer.Instance == null) return;
        
        // Get player name from entity component
        string playerName = GetPlayerName();
        if (string.IsNullOrEmpty(playerName)) return;
        
        var buffer = QuestClientBuffer.Instance;
        
        // PURE BUFFER LOGIC: Show first active quest found
        var quest = buffer.GetActiveQuestForPlayer(playerName);
        // A quest with an empty id counts as none and hides the panel.
        if (quest != null && !string.IsNullOrEmpty(quest.QuestId))
        {
            ShowQuestUI(quest.QuestName, quest.CurrentObjective, quest.RequiredObjective, quest.ObjectiveDesc);
        }
        else
        {
            // No quest in buffer - Hide
            if (isVisible)
            {
                isVisible = false;
                if (panel != null) panel.SetActive(false);
            }
        }
    }
    
    private void ShowQuestUI(string questName, int current, int required, string desc)
    {
        // Show panel if hidden
        if (!isVisible)
        {
            isVisible = true;
            if (panel != null) panel.SetActive(true);
        }
        
        if (questNameText != null) questNameText.text = questName;
        if (objectiveText != null)
        {
            // Use short description if available, otherwise a generic label
            string displayText = string.IsNullOrEmpty(desc) ? "Progress" : desc;
            // With desc "Collect ore", current 3 and required 5 this reads "Collect ore (3/5)".
            objectiveText.text = $"{displayText} ({current}/{required})";
        }
        
        // A required amount of 0 would divide by zero, so the fill keeps its previous value then.
        // For example, 3/5 gives 0.6, and 7/5 is clamped to 1.
        if (progressFill != null && required > 0)
        {
            progressFill.fillAmount = Mathf.Clamp01((float)current / required);
        }
    }
    
    private string GetPlayerName()
    {
        if (playerEntity != Entity.Null && entityManager != null)
        {
            if (entityManager.HasComponent<CharacterSelectionData>(playerEntity))
            {
                var selectionData = entityManager.GetComponentData<CharacterSelectionData>(playerEntity);
                return selectionData.CharacterName.ToString();
            }
        }
        
        // Empty until the player entity is found; callers treat empty as nothing to show.
        return "";
    }
    
    /// <summary>
    /// Set the quest to track/display in HUD
    /// </summary>
    public void SetTrackedQuest(string questId)
    {
        trackedQuestId = questId;
        
        // Hidden only until the next periodic refresh, which falls back to the buffer's first
        // active quest and can show the panel again.
        if (string.IsNullOrEmpty(trackedQuestId))
        {
            // No quest tracked, hide the panel
            isVisible = false;
            if (panel != null) panel.SetActive(false);
            return;
        }
        
        // Refresh display with new tracked quest
        ShowHUD();
        RefreshQuestDisplay();
    }
}
