// A stand-in for the Unity engine, written for running this project's scripts off Unity: PlayerPrefs, kept in
// persistentDataPath/PlayerPrefs.txt (one "key<TAB>value" line each, tabs, newlines and backslashes escaped) and written on every change.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> sValues;
        static string sPath;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (sValues != null && sPath == FilePath) return sValues;
                sValues = new Dictionary<string, string>();
                sPath = FilePath;
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] kv = line.Split('\t');
                        if (kv.Length == 2) sValues[Unescape(kv[0])] = Unescape(kv[1]);
                    }
                return sValues;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            return Regex.Replace(s, @"\\(.)", m => m.Groups[1].Value == "t" ? "\t" : m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "r" ? "\r" : m.Groups[1].Value);
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            Save();
        }
        static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)).ToArray());
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static int GetInt(string key)
        {
            string v;
            int i;
            return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : 0;
        }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static string GetString(string key)
        {
            string v;
            return Values.TryGetValue(key, out v) ? v : "";
        }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
    }
}
