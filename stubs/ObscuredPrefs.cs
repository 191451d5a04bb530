// Replacement for the Anti-Cheat Toolkit's ObscuredPrefs: int and float values by key, kept in a plain
// file in the working directory so that they outlive a restart; a key never set reads 0.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        private const string FileName = "ObscuredPrefs.txt";

        public static int GetInt(string key)
        {
            int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value);
            return value;
        }

        public static float GetFloat(string key)
        {
            float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var value);
            return value;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        private static Dictionary<string, string> Load()
        {
            if (!File.Exists(FileName))
            {
                return new Dictionary<string, string>();
            }
            return File.ReadAllLines(FileName).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);
        }

        private static string Get(string key)
        {
            return Load().GetValueOrDefault(key);
        }

        /// <summary>
        /// Each Set rewrites the whole plain file immediately. The Anti-Cheat Toolkit's class
        /// instead stores its values encrypted in Unity's PlayerPrefs.
        /// </summary>
        private static void Set(string key, string value)
        {
            var values = Load();
            values[key] = value;
            File.WriteAllLines(FileName, values.Select(p => p.Key + "=" + p.Value));
        }
    }
}
