// Stand-in for Unity's PlayerPrefs: ints kept in PlayerPrefs.txt beside the program, a line
// "key=value" each, written on Save and read back when the player loop starts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public static class PlayerPrefs {
        internal static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        internal static void Load () {
            values.Clear();
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file)) {
                int equals = line.LastIndexOf('=');
                values[line.Substring(0, equals)] = int.Parse(line.Substring(equals + 1));
            }
        }

        public static int GetInt (string key, int defaultValue)
            => values.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt (string key, int value) {
            values[key] = value;
        }

        public static void Save () {
            File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }
}
