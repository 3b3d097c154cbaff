/*
 * Stores the latest PlayerExistsResponse in static fields that the whole process shares, and
 * HandlePlayerExistsSystem writes to them. Readers should check HasResponse first, because the
 * other fields keep their defaults until a response arrives.
 */
using Unity.Mathematics;

/// <summary>
/// Singleton cache für PlayerExistsResponse Daten
/// Wird von HandlePlayerExistsSystem (ClientSimulation) beschrieben
/// </summary>
public static class PlayerExistsCache
{
    // Resources
    public static int Credits;
    public static int Iron;
    public static int Copper;
    public static int Gold;
    public static int Crystal;
    public static int Diamond;
    public static int Emerald;
    public static int Uranium;
    public static int Titanium;
    public static bool HasResponse = false;
    public static bool Exists = false;
    public static string AccountId = "";
    public static string CharacterName = "";
    public static string VisualName = "";
    public static float3 SpawnPosition = float3.zero;
    public static quaternion SpawnRotation = quaternion.identity;

}
