// Stand-in for SPrefs (secure player prefs): a keyed string store kept as JSON in SPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

public static class SPrefs
{
    static Dictionary<string, string> values;
    static string loadedFrom;
    static string FilePath => Path.Combine(Application.persistentDataPath, "SPrefs.json");

    static Dictionary<string, string> Values
    {
        get
        {
            if (values == null || loadedFrom != FilePath)
            {
                loadedFrom = FilePath;
                values = File.Exists(loadedFrom) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(loadedFrom)) : new Dictionary<string, string>();
            }
            return values;
        }
    }

    public static void SetString(string key, string value)
    {
        Values[key] = value;
        File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
    }

    public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;

    public static bool HasKey(string key) => Values.ContainsKey(key);
}
