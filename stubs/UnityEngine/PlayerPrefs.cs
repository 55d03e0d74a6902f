// Engine stand-in: UnityEngine.PlayerPrefs, kept in a JSON file. Its path comes from the
// environment variable DEADLYRUN_PLAYERPREFS, else ~/.deadlyrun/playerprefs.json. Values are read
// from the file at the start and written to it on Save (and on Application.Quit).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> values;

        /// <summary>
        /// Unity keeps these values in a platform store (the registry on Windows, a plist on
        /// macOS); this stub keeps them in one JSON file at this path, read whole on first use and
        /// rewritten whole by Save.
        /// </summary>
        public static string FilePath =>
            Environment.GetEnvironmentVariable("DEADLYRUN_PLAYERPREFS") is string path && path.Length > 0
                ? path
                : System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".deadlyrun", "playerprefs.json");

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    Reload();
                }
                return values;
            }
        }

        internal static void Reload()
        {
            values = new Dictionary<string, JsonElement>();
            if (File.Exists(FilePath))
            {
                try
                {
                    values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) ?? values;
                }
                catch (JsonException e)
                {
                    Debug.LogWarning($"PlayerPrefs file {FilePath} is unreadable: {e.Message}");
                }
            }
        }

        private static void Set<T>(string key, T value) => Values[key] = JsonSerializer.SerializeToElement(value);

        public static void SetInt(string key, int value) => Set(key, value);

        public static void SetFloat(string key, float value) => Set(key, value);

        public static void SetString(string key, string value) => Set(key, value);

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key) => Values.Remove(key);

        public static void DeleteAll() => Values.Clear();

        public static void Save()
        {
            var path = FilePath;
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path)));
            File.WriteAllText(path, JsonSerializer.Serialize(Values));
        }
    }
}
