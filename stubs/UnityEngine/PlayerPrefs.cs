// Stand-in for Unity's UnityEngine.PlayerPrefs: int values by key, kept in memory and written to
// PlayerPrefs.json under Application.persistentDataPath on Save (and when the application quits), read back from
// there on first use (again after StandIn.Reset or a new persistentDataPath).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        private static Dictionary<string, int> s_Values;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        // Stored as key -> [kind ("int"), value as invariant text].
        private static Dictionary<string, int> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                    {
                        var stored = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath));
                        foreach (KeyValuePair<string, string[]> pair in stored)
                        {
                            s_Values[pair.Key] = int.Parse(pair.Value[1], CultureInfo.InvariantCulture);
                        }
                    }
                }
                return s_Values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = value;

        public static void Save()
        {
            if (s_Values == null)
            {
                return;
            }
            Dictionary<string, string[]> stored = new Dictionary<string, string[]>();
            foreach (KeyValuePair<string, int> pair in s_Values)
            {
                stored[pair.Key] = new[] { "int", pair.Value.ToString(CultureInfo.InvariantCulture) };
            }
            File.WriteAllText(FilePath, JsonSerializer.Serialize(stored));
        }

        internal static void Reset() => s_Values = null;
    }
}
