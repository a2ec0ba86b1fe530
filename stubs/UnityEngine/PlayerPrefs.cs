// Stand-in for UnityEngine.PlayerPrefs: kept in memory; a key read as another type gives the default.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object value) && value is int stored ? stored : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        /// <summary>
        /// No default value can be passed here, unlike Unity's GetFloat, which takes an optional
        /// one; a missing key, or a key stored as another type, gives 0.
        /// </summary>
        public static float GetFloat(string key)
        {
            return values.TryGetValue(key, out object value) && value is float stored ? stored : 0f;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object value) && value is string stored ? stored : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }
    }
}
