using System;

using UnityEngine;

/// <summary>
/// Level mapping utilities
/// </summary>
public static class LevelMapping
{
    /// <summary>Case insensitive formatting for level names</summary>
    private static System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;

    /// <summary>
    /// Gets the name of the level.
    /// </summary>
    /// <param name="level">The level.</param>
    /// <returns></returns>
    public static string GetLevelName(int level)
    {
        switch (level)
        {
            // Any unknown number falls through to "Grass", so this mapping never fails.
            default:
            case 0:
                return "Grass";
            case 1:
                return "City";
            case 2:
                return "Neon";
        }
    }

    /// <summary>
    /// Gets the number of the level.
    /// </summary>
    /// <param name="level">The level.</param>
    /// <returns></returns>
    public static int GetLevelNumber(string level)
    {
        // Uppercased with the invariant culture so the match does not depend on the device locale.
        // Unknown names map to 0. A null name throws.
        level = level.ToUpper(ci);
        switch (level)
        {
            default:
            case "GRASS":
                return 0;
            case "CITY":
                return 1;
            case "NEON":
                return 2;
        }
    }
}
