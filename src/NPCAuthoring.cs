/*
 * Declares the ECS data that NPC entities carry: a display name, quest-giver data and health, with
 * the quest and health parts replicated to clients as ghost fields.
 */
using Unity.Entities;
using Unity.Transforms;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Collections;
using UnityEngine;

#region Components

public enum NPCMovementType
{
    Static,
    Roamer
}

// New components for GameObject support
public struct NPCNameComponent : IComponentData
{
    public FixedString64Bytes Value;
}

[GhostComponent]
public struct NPCQuestData : IComponentData
{
    [GhostField] public FixedString64Bytes NPCId;
    [GhostField] public FixedString64Bytes QuestId;
    /// <summary>
    /// This is kept as a raw byte rather than an enum type, so any value from 0 to 255 replicates
    /// unchecked.
    /// </summary>
    [GhostField] public byte NPCType;  // Changed from enum to byte for network serialization
    [GhostField] public bool Interactable;
}

[GhostComponent]
public struct NPCStats : IComponentData
{
    [GhostField] public float MaxHealth;
    [GhostField] public float CurrentHealth;
    [GhostField] public FixedString64Bytes NPCName;
    [GhostField] public byte IsDead;
}

#endregion
