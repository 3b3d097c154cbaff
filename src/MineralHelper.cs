using UnityEngine;
using Unity.Entities;

/// <summary>
/// Helper pentru calcule de minerale și prețuri
/// </summary>
public static class MineralHelper
{
    /// <summary>
    /// Returnează prețul unui mineral în credite
    /// </summary>
    public static int GetPrice(MineralType type)
    {
        // Prices run from 5 to 50 credits; any type not listed is worth 10.
        return type switch
        {
            MineralType.Iron => 5,
            MineralType.Copper => 8,
            MineralType.Gold => 20,
            MineralType.Crystal => 15,
            MineralType.Diamond => 30,
            MineralType.Emerald => 12,
            MineralType.Uranium => 50,
            MineralType.Titanium => 25,
            _ => 10
        };
    }

    /// <summary>
    /// Returnează culoarea pentru un tip de mineral
    /// </summary>
    public static Color GetColor(MineralType type)
    {
        // The three-argument Color gives alpha 1. Any type not listed shows as white.
        return type switch
        {
            MineralType.Iron => new Color(0.6f, 0.6f, 0.7f),
            MineralType.Copper => new Color(0.8f, 0.5f, 0.2f),
            MineralType.Gold => new Color(1f, 0.84f, 0f),
            MineralType.Crystal => new Color(0.2f, 0.8f, 1f),
            MineralType.Diamond => new Color(0.8f, 0.9f, 1f),
            MineralType.Emerald => new Color(0.31f, 0.78f, 0.47f),
            MineralType.Uranium => new Color(0f, 0.8f, 0f),
            MineralType.Titanium => new Color(0.7f, 0.7f, 0.8f),
            _ => Color.white
        };
    }
}
