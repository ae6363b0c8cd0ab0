// Stand-in for UnityEngine.PlayerPrefs (Unity engine): kept in <persistentDataPath>/playerprefs.json, written on every change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string file;

        internal static void Load(string dir)
        {
            file = Path.Combine(dir, "playerprefs.json");
            values = new Dictionary<string, object>();
            if (File.Exists(file))
            {
                foreach (var p in JObject.Parse(File.ReadAllText(file)).Properties())
                {
                    values[p.Name] = p.Value.Type == JTokenType.Integer ? (object)(int)p.Value
                        : p.Value.Type == JTokenType.Float ? (object)(float)p.Value : (string)p.Value;
                }
            }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    Load(Application.persistentDataPath);
                }
                return values;
            }
        }

        /// <summary>
        /// Unity keeps changes in memory until PlayerPrefs.Save or quit; here each call rewrites
        /// the whole dictionary to the file.
        /// </summary>
        static void Set(string key, object value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllText(file, JsonConvert.SerializeObject(values, Formatting.Indented));
        }

        // A missing key, or one of another type, gives the default.
        static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);

        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);

        public static bool HasKey(string key) => Values.ContainsKey(key);
    }
}
