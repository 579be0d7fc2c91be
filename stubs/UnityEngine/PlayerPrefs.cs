// Stand-in for the Unity engine (not Unity): PlayerPrefs kept in a file of lines "key<TAB>value",
// read and written on each call. The environment variable PLAYERPREFS names the file; else
// ~/.playerprefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS");
                return string.IsNullOrEmpty(path) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs") : path;
            }
        }

        private static Dictionary<string, string> Read()
        {
            if (!File.Exists(FilePath))
            {
                return new Dictionary<string, string>();
            }
            return File.ReadAllLines(FilePath).Select(line => line.Split('\t', 2)).Where(pair => pair.Length == 2)
                .ToDictionary(pair => pair[0], pair => pair[1]);
        }

        /// <summary>
        /// "" when unset.
        /// </summary>
        public static string GetString(string key)
        {
            return Read().TryGetValue(key, out string value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(FilePath, prefs.Select(pair => pair.Key + "\t" + pair.Value));
        }

        /// <summary>
        /// 0 when unset.
        /// </summary>
        public static int GetInt(string key)
        {
            return int.TryParse(GetString(key), out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }
    }
}
