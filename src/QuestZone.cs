/*
 * Managed zone description with a string ID, centre position and radius.
 */
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using UnityEngine;

public struct QuestZone
{
    public string ZoneId;
    public float3 Position;
    public float Radius;
}
