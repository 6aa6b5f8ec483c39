// Stand-in for Unity's PlayerPrefs: typed values in memory, read from and written to one text file
// (a line a key: type, key and value, tab-separated) whose path the host takes from a setting.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>The file Save writes; null keeps the prefs in memory only.</summary>
        public static string path;

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }

        public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static float GetFloat(string key) { return values.TryGetValue(key, out object v) && v is float f ? f : 0f; }
        public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }

        public static void Load(string file)
        {
            path = file;
            values.Clear();
            if (file == null || !File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                if (parts[0] == "int") values[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                else if (parts[0] == "float") values[parts[1]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                else values[parts[1]] = parts[2];
            }
        }

        public static void Save()
        {
            if (path == null) return;
            File.WriteAllLines(path, values.Select(kv => (kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t" + kv.Key + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
        }
    }
}
