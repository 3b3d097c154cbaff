/*
 * Represents one quest row in a list. Setup stores the quest's id, name, description, objectives
 * and rewards, along with the owning QuestLogUI. A click hands all of that back to the owner's
 * SelectAndTrackQuest, with this entry as the sender, and the owner then marks the row through
 * SetTracked, which toggles the tracked icon.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

/// <summary>
/// Quest entry displayed in the Quest Log list.
/// Click to select and track the quest.
/// </summary>
public class QuestEntryUI : MonoBehaviour
{
    [Header("UI Elements")]
    public TextMeshProUGUI questNameText;
    public Button clickButton;
    public GameObject trackedIcon; // Shows if this quest is being tracked
    
    private string questId;
    private string questName;
    private string questDescription;
    private List<ObjectiveUIData> objectives;
    private int rewardXP;
    private int rewardCredits;
    private QuestLogUI parentUI;
    private bool isTracked = false;
    
    public void Setup(string id, string name, string description, List<ObjectiveUIData> objectivesList, int xp, int credits, QuestLogUI parent)
    {
        questId = id;
        questName = name;
        questDescription = description;
        objectives = objectivesList;
        rewardXP = xp;
        rewardCredits = credits;
        parentUI = parent;
        
        // Set quest name
        if (questNameText != null)
        {
            questNameText.text = questName;
        }
        
        // Setup click button
        if (clickButton != null)
        {
            // Clearing first keeps a repeated Setup on the same entry from stacking handlers,
            // which would make one click call the owner several times.
            clickButton.onClick.RemoveAllListeners();
            clickButton.onClick.AddListener(() => OnSelect());
        }
        
        // Applies the stored tracked flag, which is false on a new entry, so the icon stays hidden
        // until the owner calls SetTracked(true).
        UpdateTrackedVisual();
    }
    
    private void OnSelect()
    {
        if (parentUI != null)
        {
            parentUI.SelectAndTrackQuest(questId, questName, questDescription, objectives, rewardXP, rewardCredits, this);
        }
    }
    
    public void SetTracked(bool tracked)
    {
        isTracked = tracked;
        UpdateTrackedVisual();
    }
    
    private void UpdateTrackedVisual()
    {
        if (trackedIcon != null)
        {
            trackedIcon.SetActive(isTracked);
        }
    }
    
    public string GetQuestId()
    {
        return questId;
    }
}
