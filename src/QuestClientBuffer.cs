/*
 * Keeps client-side quest data received from the server in a scene-persistent singleton, grouped
 * first by player name and then by quest id. Writes go through AddOrUpdateQuest or SetQuest, and
 * both create the player's table on demand and mark the quest active; reads return only quests
 * flagged active. Returned QuestData objects are the stored instances, so changes callers make to
 * them show up in later reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Buffer for quest data from server to client
/// </summary>
public class QuestClientBuffer : MonoBehaviour
{
    public static QuestClientBuffer Instance { get; private set; }

    [Serializable]
    public class QuestObjectiveData
    {
        public string ObjectiveId;
        public string Description;
        public string EventType;
        public string TargetId;
        public int CurrentAmount;
        public int RequiredAmount;
        public bool IsComplete;
    }

    [Serializable]
    public class QuestData
    {
        public string QuestId;
        public string QuestName;
        public string QuestDescription;
        public string PlayerName;
        public int RewardXP;
        public int RewardCredits;
        public int CurrentObjective;
        public int RequiredObjective;
        public string ObjectiveDesc;
        public List<QuestObjectiveData> Objectives = new();
        public bool IsActive = true;
    }

    /// <summary>
    /// The outer key is the player name and the inner key is the quest id.
    /// </summary>
    private readonly Dictionary<string, Dictionary<string, QuestData>> _players = new();

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A second copy destroys its whole GameObject, so only the first instance stays
            // registered.
            Destroy(gameObject);
        }
    }

    public static void EnsureInstance()
    {
        if (Instance == null)
        {
            var go = new GameObject("QuestClientBuffer");
            // Adding the component runs Awake at once, which assigns Instance.
            go.AddComponent<QuestClientBuffer>();
        }
    }

    /// <summary>
    /// Null or empty player names never get a table; with createIfMissing false, an unknown player
    /// yields null rather than an empty table.
    /// </summary>
    private Dictionary<string, QuestData> GetPlayerQuests(string playerName, bool createIfMissing)
    {
        if (string.IsNullOrEmpty(playerName))
            return null;

        if (_players.TryGetValue(playerName, out var quests))
            return quests;

        if (!createIfMissing)
            return null;

        quests = new Dictionary<string, QuestData>();
        _players.Add(playerName, quests);
        return quests;
    }

    public void AddOrUpdateQuest(string playerName, string questId, string questName,
                                 int current, int required, string desc)
    {
        if (string.IsNullOrEmpty(questId))
            return;

        var quests = GetPlayerQuests(playerName, createIfMissing: true);
        if (quests == null)
            return;

        // An existing quest keeps its Objectives, rewards and description; only the fields below
        // are overwritten.
        if (!quests.TryGetValue(questId, out var quest))
        {
            quest = new QuestData
            {
                QuestId = questId,
                PlayerName = playerName
            };
            quests.Add(questId, quest);
        }

        quest.QuestName = questName;
        quest.CurrentObjective = current;
        quest.RequiredObjective = required;
        quest.ObjectiveDesc = desc;
        quest.IsActive = true;
    }

    public void SetQuest(QuestData questData)
    {
        if (questData == null || string.IsNullOrEmpty(questData.PlayerName) || string.IsNullOrEmpty(questData.QuestId))
            return;

        var quests = GetPlayerQuests(questData.PlayerName, createIfMissing: true);
        // Any stored quest with the same id is replaced outright, so fields not set on questData
        // are lost. The player-name check above guarantees quests is not null here.
        questData.IsActive = true;
        quests[questData.QuestId] = questData;
    }

    public void RemoveQuest(string playerName, string questId)
    {
        var quests = GetPlayerQuests(playerName, false);
        if (quests == null || string.IsNullOrEmpty(questId))
            return;
        quests.Remove(questId);
    }

    /// <summary>
    /// Removes the id from every player's table.
    /// </summary>
    public void RemoveQuest(string questId)
    {
        if (string.IsNullOrEmpty(questId))
            return;

        foreach (var quests in _players.Values)
            quests.Remove(questId);
    }

    public void RemoveQuestsForPlayer(string playerName)
    {
        if (string.IsNullOrEmpty(playerName))
            return;
        _players.Remove(playerName);
    }

    public QuestData GetQuest(string playerName, string questId)
    {
        var quests = GetPlayerQuests(playerName, false);
        if (quests == null || string.IsNullOrEmpty(questId))
            return null;

        quests.TryGetValue(questId, out var quest);
        return quest;
    }

    public QuestData GetActiveQuestForPlayer(string playerName)
    {
        // Returns the first active quest in the dictionary's enumeration order, or null when the
        // player has none.
        foreach (var quest in GetAllQuestsForPlayer(playerName))
        {
            if (quest.IsActive)
                return quest;
        }

        return null;
    }

    public bool HasQuestForPlayer(string playerName)
    {
        // Counts only active quests, so a player whose quests are all inactive reports false.
        return GetAllQuestsForPlayer(playerName).Count > 0;
    }

    public List<QuestData> GetAllQuestsForPlayer(string playerName)
    {
        // A fresh list is built on each call, so callers can change it without touching the stored
        // tables, though the quest objects in it are shared.
        var list = new List<QuestData>();
        var quests = GetPlayerQuests(playerName, false);

        if (quests == null)
            return list;

        foreach (var quest in quests.Values)
        {
            if (quest.IsActive)
                list.Add(quest);
        }

        return list;
    }

    public void Clear()
    {
        _players.Clear();
    }
}
