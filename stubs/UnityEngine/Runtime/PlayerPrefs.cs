// Stand-in for the Unity engine: PlayerPrefs kept in memory and saved to a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly JsonSerializerOptions _options = new JsonSerializerOptions
        {
            WriteIndented = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
        };

        private static Dictionary<string, Entry> _values;

        // Env var PLAYERPREFS_FILE, else playerprefs.json in the current directory.
        internal static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                return string.IsNullOrEmpty(path) ? Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.json") : path;
            }
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = new Entry { Int = value };
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = new Entry { Float = value };
        }

        public static void SetString(string key, string value)
        {
            Values[key] = new Entry { String = value ?? "" };
        }

        public static int GetInt(string key) => GetInt(key, 0);

        public static int GetInt(string key, int defaultValue) => Find(key)?.Int ?? defaultValue;

        public static float GetFloat(string key) => GetFloat(key, 0f);

        public static float GetFloat(string key, float defaultValue) => Find(key)?.Float ?? defaultValue;

        public static string GetString(string key) => GetString(key, "");

        public static string GetString(string key, string defaultValue) => Find(key)?.String ?? defaultValue;

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void Save()
        {
            string path = Path.GetFullPath(FilePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var sorted = new SortedDictionary<string, Entry>(Values, StringComparer.Ordinal);
            File.WriteAllText(path, JsonSerializer.Serialize(sorted, _options));
        }

        internal static void Drop()
        {
            _values = null;
        }

        private static Entry Find(string key) => Values.TryGetValue(key, out Entry entry) ? entry : null;

        private static Dictionary<string, Entry> Values
        {
            get
            {
                if (_values == null)
                {
                    string path = FilePath;
                    string text = File.Exists(path) ? File.ReadAllText(path) : "";
                    _values = string.IsNullOrWhiteSpace(text)
                        ? new Dictionary<string, Entry>()
                        : JsonSerializer.Deserialize<Dictionary<string, Entry>>(text, _options);
                }
                return _values;
            }
        }

        // One stored value; exactly one of the three is set.
        private sealed class Entry
        {
            public int? Int { get; set; }
            public float? Float { get; set; }
            public string String { get; set; }
        }
    }
}
