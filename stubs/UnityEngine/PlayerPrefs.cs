// Stand-in for the Unity engine's UnityEngine.PlayerPrefs (core module): typed key/value
// preferences kept in the file PlayerPrefs.json in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string error) : base(error) { }
    }

    public class PlayerPrefs
    {
        internal const string FileName = "PlayerPrefs.json";

        // Each value is kept with its type: "i" int, "f" float, "s" string.
        sealed class Entry
        {
            public string t { get; set; }
            public string v { get; set; }
        }

        static Dictionary<string, Entry> s_Values;
        static string s_LoadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, FileName); } }

        static Dictionary<string, Entry> Values
        {
            get
            {
                string path = FilePath;
                if (s_Values == null || s_LoadedFrom != path)
                {
                    s_LoadedFrom = path;
                    s_Values = new Dictionary<string, Entry>();
                    if (File.Exists(path))
                    {
                        try
                        {
                            s_Values = JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(path)) ?? new Dictionary<string, Entry>();
                        }
                        catch (JsonException e)
                        {
                            Debug.LogWarning("PlayerPrefs: unreadable " + path + ": " + e.Message);
                        }
                    }
                }
                return s_Values;
            }
        }

        static void Set(string key, string type, string value)
        {
            if (key == null) throw new ArgumentNullException("key");
            Entry e = new Entry();
            e.t = type;
            e.v = value;
            Values[key] = e;
            // Every change is written to PlayerPrefs.json straight away in this stub. Unity keeps
            // changes in memory until Save is called or the application quits.
            Save();
        }

        static string Get(string key, string type)
        {
            Entry e;
            if (key != null && Values.TryGetValue(key, out e) && e.t == type) return e.v;
            return null;
        }

        public static void SetInt(string key, int value) { Set(key, "i", value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s", value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, "i");
            return v != null ? int.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            string v = Get(key, "f");
            return v != null ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            string v = Get(key, "s");
            return v ?? defaultValue;
        }

        public static bool HasKey(string key) { return key != null && Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (key != null && Values.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            if (s_Values == null) return;
            string path = FilePath;
            if (s_LoadedFrom != path) return;
            File.WriteAllText(path, JsonSerializer.Serialize(s_Values, new JsonSerializerOptions { WriteIndented = true }));
        }

        internal static void ClearCache()
        {
            s_Values = null;
            s_LoadedFrom = null;
        }
    }
}
