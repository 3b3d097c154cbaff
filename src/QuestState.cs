/*
 * Byte-backed quest lifecycle with explicit values 0 to 3, from NotStarted to TurnedIn.
 */
using Unity.Entities;
using UnityEngine;

public enum QuestState : byte
{
    NotStarted = 0,
    Active = 1,
    Completed = 2,
    TurnedIn = 3
}
