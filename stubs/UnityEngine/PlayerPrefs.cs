// Stand-in for the Unity engine's PlayerPrefs (UnityEngine): typed values kept in a JSON file outside the checkout, written on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Keeps int and string values in one store that Data loads on first read by reassigning
    /// FilePath, and each setter first drops the key from both maps; unlike Unity, there are no
    /// float values.
    /// </summary>
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> Int { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> String { get; set; } = new Dictionary<string, string>();
        }

        private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        private static string s_FilePath;
        private static Store s_Store;

        // Setting it reloads the values from that file (none when it is missing).
        public static string FilePath
        {
            get
            {
                return s_FilePath ?? Environment.GetEnvironmentVariable("HOROSCHOOL_PLAYERPREFS")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".horoschool", "playerprefs.json");
            }
            set
            {
                s_FilePath = value;
                s_Store = null;

                try
                {
                    if (File.Exists(value))
                    {
                        s_Store = JsonSerializer.Deserialize<Store>(File.ReadAllText(value));
                    }
                }
                catch (JsonException) {}

                s_Store = s_Store ?? new Store();
            }
        }

        private static Store Data
        {
            get
            {
                if (s_Store == null)
                {
                    FilePath = FilePath;
                }

                return s_Store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.Int.TryGetValue(key, out int v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.String.TryGetValue(key, out string v) ? v : defaultValue;
        public static bool HasKey(string key) => Data.Int.ContainsKey(key) || Data.String.ContainsKey(key);

        public static void SetInt(string key, int value) { Remove(key); Data.Int[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); Data.String[key] = value; Save(); }
        public static void DeleteKey(string key) { Remove(key); Save(); }

        public static void Save()
        {
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, JsonSerializer.Serialize(Data, s_Options));
        }

        private static void Remove(string key)
        {
            Data.Int.Remove(key);
            Data.String.Remove(key);
        }
    }
}
