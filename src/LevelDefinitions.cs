using Unity.Entities;

/// <summary>
/// Static XP thresholds per level
/// Level 1: 0 XP
/// Level 2: 100 XP
/// Level 3: 250 XP
/// Level 4: 450 XP
/// Level 5: 700 XP
/// Level 6+: Scales up significantly to prevent rapid advancement
/// </summary>
public static class LevelDefinitions
{
    /// <summary>
    /// Values are cumulative totals, not per-level gaps. Keys must run 1 to 20 without holes, and
    /// values must ascend.
    /// </summary>
    private static System.Collections.Generic.Dictionary<int, int> xpPerLevel = new()
    {
        { 1, 0 },
        { 2, 100 },
        { 3, 250 },
        { 4, 450 },
        { 5, 700 },
        { 6, 1000 },
        { 7, 1350 },
        { 8, 1750 },
        { 9, 2200 },
        { 10, 2700 },
        { 11, 3250 },
        { 12, 3850 },
        { 13, 4500 },
        { 14, 5200 },
        { 15, 5950 },
        { 16, 6750 },
        { 17, 7600 },
        { 18, 8500 },
        { 19, 9450 },
        { 20, 10450 }
    };

    /// <summary>
    /// Get total XP required to reach a specific level
    /// </summary>
    public static int GetXPRequiredForLevel(int level)
    {
        // Levels above 20 are extrapolated. For example, level 23 needs 10450 + 3 * 1000 = 13450
        // XP.
        if (xpPerLevel.TryGetValue(level, out int xp))
            return xp;
        
        // Level 21+ adds 1000 XP per level
        return xpPerLevel[20] + (level - 20) * 1000;
    }

    /// <summary>
    /// Calculate level based on total XP
    /// </summary>
    public static int GetLevelFromXP(int totalXP)
    {
        int level = 1;
        
        // The first threshold not met stops the scan, and the result is capped at level 100. For
        // example, 300 XP gives level 3, since 250 <= 300 < 450. Totals below 100 return 1.
        for (int lvl = 2; lvl <= 100; lvl++)
        {
            if (totalXP >= GetXPRequiredForLevel(lvl))
                level = lvl;
            else
                break;
        }
        
        return level;
    }
}
