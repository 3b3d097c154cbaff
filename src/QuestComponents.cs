using Unity.Entities;
using Unity.Collections;
using Unity.NetCode;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Single objective within a quest
/// </summary>
public struct ObjectiveDefinition
{
    /// <summary>
    /// Holds managed strings, so it cannot sit inside unmanaged ECS components or Burst-compiled
    /// code.
    /// </summary>
    public string ObjectiveId;          // e.g., "obj_01"
    public string Description;          // e.g., "Plant 10 trees"
    public int RequiredAmount;          // e.g., 10
    public string EventType;            // e.g., "TreePlanted", "MineralMined", "NPCTalk"
    public string TargetId;             // e.g., "copper" (for mining) or npc id
}

/// <summary>
/// Data loaded
/// from a quest
/// JSON
/// </summary>
public struct QuestData
{
    public string QuestId;
    public string QuestName;
    public string QuestDescription;
    public int MinLevel;
    public int MaxLevel;
    public int RewardCredits;
    public int RewardXP;
    /// <summary>
    /// A List is a reference. Copying this struct shares one list between the copies, and the
    /// default is null.
    /// </summary>
    public List<ObjectiveDefinition> Objectives;
    public int TotalRequiredAmount;
}
