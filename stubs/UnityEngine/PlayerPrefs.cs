// Stand-in for the Unity engine (UnityEngine): runs the game's scripts, draws nothing. PlayerPrefs kept in a text file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Int, float and string values kept apart as Unity does (a key holds one kind; reading it as another kind gives the default).
    /// The file: the environment variable BIBLEQUIZ_PREFS names it; without it, "playerprefs.txt" in the current directory.
    /// It is read on first use (and again after Engine.Reset) and written by Save(); nothing else touches it.
    /// Format: one key a line, "int|float|string TAB key TAB value", with backslash, tab and line breaks escaped (\\ \t \n \r).
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        internal static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("BIBLEQUIZ_PREFS");
                return string.IsNullOrEmpty(p) ? Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt") : p;
            }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return values;
                foreach (var line in File.ReadAllLines(FilePath))
                {
                    var f = line.Split('\t');
                    if (f.Length != 3) continue;
                    string key = Unescape(f[1]), v = Unescape(f[2]);
                    if (f[0] == "int" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) values[key] = i;
                    else if (f[0] == "float" && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float x)) values[key] = x;
                    else if (f[0] == "string") values[key] = v;
                }
                return values;
            }
        }
        internal static void Unload() => values = null;

        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value ?? "";
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();

        /// <summary>For the host: every key, "key = value" one a line, in ordinal key order.</summary>
        public static string Dump()
        {
            var keys = new List<string>(Values.Keys);
            keys.Sort(StringComparer.Ordinal);
            return string.Join("\n", keys.ConvertAll(k => k + " = " + Convert.ToString(Values[k], CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Unity also writes the prefs when the application quits, but here only this call writes
        /// the file.
        /// </summary>
        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Values)
            {
                string kind = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
                string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(FilePath, sb.ToString());
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char n = s[++i];
                sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
            }
            return sb.ToString();
        }
    }
}
