// Stand-in for the Unity engine: PlayerPrefs, kept as JSON in a file under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

public static class PlayerPrefs
{
    internal static Dictionary<string, string> data;
    static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
    static Dictionary<string, string> D => data ??= File.Exists(FilePath)
        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

    /// <summary>
    /// Writes the file on every set; Unity keeps changes in memory until Save or quit.
    /// </summary>
    static void Set(string key, string value) { D[key] = value; Save(); }
    static string Get(string key, char kind) => D.TryGetValue(key, out var v) && v[0] == kind ? v.Substring(2) : null;

    public static void SetInt(string key, int value) => Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
    public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
    public static void SetString(string key, string value) => Set(key, "s:" + value);
    public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
    public static bool HasKey(string key) => D.ContainsKey(key);

    public static void Save()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(D));
    }
}
