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
