// Stand-in for UnityEngine.PlayerPrefs, kept in a file so a second start sees the first one's choices (the engine cannot be had here).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".flightgame", "prefs.txt");

        // The file the preferences live in; the host sets it (option --prefs). Setting it reads the file afresh.
        public static string FilePath
        {
            get { return path; }
            set { path = value; values = null; }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(path)) return values;
                foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                {
                    string[] p = line.Split('\t');
                    if (p.Length != 3) continue;
                    string key = Unescape(p[1]), v = Unescape(p[2]);
                    if (p[0] == "i") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
                    else if (p[0] == "f") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
                    else values[key] = v;
                }
                return values;
            }
        }

        /// <summary>
        /// Unity keeps preferences in the platform's own store and also writes them when the
        /// application quits. This stub writes only when Save is called. It writes to FilePath as
        /// one line per key: a type letter (i, f or s), the key and the value. These are separated
        /// by tabs, with backslash escapes for backslash, tab and newline characters.
        /// </summary>
        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(path, sb.ToString(), Encoding.UTF8);
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }
    }
}
