// Stand-in for UnityEngine.PlayerPrefs: ints, floats and strings under string keys, kept in one JSON file (the path in
// the environment variable PLAYERPREFS_FILE, else ~/.config/taxi/playerprefs.json), written on each change.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        internal static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "taxi", "playerprefs.json");
                return path;
            }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                    Reload();
                return values;
            }
        }

        internal static void Reload()
        {
            values = new Dictionary<string, object>();
            string path = FilePath;
            if (!File.Exists(path))
                return;
            foreach (KeyValuePair<string, JToken> p in JObject.Parse(File.ReadAllText(path)))
            {
                if (p.Value.Type == JTokenType.Integer)
                    values[p.Key] = p.Value.Value<int>();
                else if (p.Value.Type == JTokenType.Float)
                    values[p.Key] = p.Value.Value<float>();
                else
                    values[p.Key] = p.Value.Value<string>();
            }
        }

        public static void Save()
        {
            JObject o = new JObject();
            foreach (KeyValuePair<string, object> p in Values)
                o[p.Key] = JToken.FromObject(p.Value);
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, o.ToString());
        }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Unity keeps changes in memory until Save or a normal quit. This stub writes the
            // whole file on every Set, so each change is on disk even if the process is killed.
            Save();
        }

        public static int GetInt(string key) { return Get(key, 0); }

        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }

        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }

        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

        public static void SetInt(string key, int value) { Set(key, value); }

        public static void SetFloat(string key, float value) { Set(key, value); }

        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
                Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }
}
