/*
 * Maps achievement names to numeric Open Feint ids, read once from a JSON object in a Resources
 * text asset called AchievementMapping. Keys are uppercased, so lookups ignore case. _initialized
 * is set before loading, so a missing asset is never retried and every lookup returns 0.
 */
using JsonFx.Json;
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;

/// <summary>
/// Class is used to map achievement strings into numeric ids of Open Feint platform
/// </summary>
public static class AchievementMapping
{
    private static bool _initialized;

    private static Dictionary<string , int> _mapping;

    private static void Init()
    {
        if (_initialized)
            return;

        _initialized = true;

        TextAsset achievementMappingAsset = Resources.Load(@"AchievementMapping") as TextAsset;

        if (achievementMappingAsset == null)
            return;

        Dictionary<string, string> tempDict
            = JsonReader.Deserialize<Dictionary<string, string>>(achievementMappingAsset.text);

        // Convert.ToInt32 throws on a non-numeric value, and ToDictionary throws on keys that
        // differ only in case; either leaves _mapping null.
        _mapping = tempDict.ToDictionary(pair => pair.Key.ToUpper(), pair => Convert.ToInt32(pair.Value));
    }

    public static int GetId(string achievementName)
    {
        if (achievementName == null)
            return 0;

        Init();

        if (_mapping == null)
            return 0;
        
        int id;
        // An unknown name leaves id at its default of 0.
        _mapping.TryGetValue(achievementName.ToUpper(), out id);

        return id;
    }
}
