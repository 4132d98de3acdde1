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
        private static string FilePath =>
            Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is { Length: > 0 } path ? path : "playerprefs.json";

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

        public static int GetInt(string key, int defaultValue = 0) => Find(key)?.Int ?? defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) => Find(key)?.Float ?? defaultValue;

        public static string GetString(string key, string defaultValue = "") => Find(key)?.String ?? defaultValue;

        /// <summary>
        /// Only this call writes the file. Unity also writes changed prefs to disk when the
        /// application quits, which this stub never does.
        /// </summary>
        public static void Save()
        {
            var sorted = new SortedDictionary<string, Entry>(Values, StringComparer.Ordinal);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(sorted, _options));
        }

        internal static void Drop()
        {
            _values = null;
        }

        private static Entry Find(string key) => Values.TryGetValue(key, out Entry entry) ? entry : null;

        private static Dictionary<string, Entry> Values => _values ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(FilePath), _options)
            : new Dictionary<string, Entry>();

        // One stored value; exactly one of the three is set.
        private sealed class Entry
        {
            public int? Int { get; set; }
            public float? Float { get; set; }
            public string String { get; set; }
        }
    }
}
