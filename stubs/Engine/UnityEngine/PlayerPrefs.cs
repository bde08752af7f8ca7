// Stand-in for the Unity engine's PlayerPrefs, kept in PersistentData/PlayerPrefs.json beside the program.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Loads the JSON file once, on first access, then writes the whole store back after every
    /// SetInt, SetString and DeleteAll. Unity instead keeps changes in memory until Save or quit.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, JsonElement> s_Data;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, JsonElement> Data
        {
            get
            {
                if (s_Data == null)
                    s_Data = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                return s_Data;
            }
        }

        // Each value is kept as {"int"|"float"|"string": value}, so a key read as another type gives the default.
        static void Set(string key, string kind, object value)
        {
            Data[key] = JsonSerializer.SerializeToElement(new Dictionary<string, object> { [kind] = value });
            Save();
        }

        static bool TryGet(string key, string kind, out JsonElement value)
        {
            value = default;
            return Data.TryGetValue(key, out var v) && v.TryGetProperty(kind, out value);
        }

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteAll() { Data.Clear(); Save(); }

        public static void SetInt(string key, int value) => Set(key, "int", value);
        public static void SetString(string key, string value) => Set(key, "string", value ?? "");

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) =>
            TryGet(key, "int", out var v) ? v.GetInt32() : defaultValue;

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) =>
            TryGet(key, "string", out var v) ? v.GetString() : defaultValue;
    }
}
