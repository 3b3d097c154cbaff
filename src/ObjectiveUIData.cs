/*
 * Two plain field-only classes: one holds an objective's progress for display, the other an
 * objective's definition with its event type and target.
 */
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;

public class ObjectiveUIData
{
    public string objectiveId;
    public string description;
    public int currentAmount;
    public int requiredAmount;
    public bool isComplete;
}

public class ObjectiveData
{
    public string objectiveId;
    public string description;
    public int requiredAmount;
    public string eventType;
    public string targetId;
}
