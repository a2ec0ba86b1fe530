/*
 * Reads PlayerPrefs values, first writing the given default when the key is absent, so the
 * returned value is always what is stored afterwards. For example, Int("x", 5) on a missing key
 * stores and returns 5, while a stored 2 returns 2.
 */
using UnityEngine;

namespace CoinRush.Utilities
{
    public static class GetPrefs
    {
        public static float Float(string key, float default_value = 0f)
        {
            if(!PlayerPrefs.HasKey(key))
            {
                Debug.LogWarningFormat("Missing Key::{0}\nDefault::{1}", key, default_value);
                PlayerPrefs.SetFloat(key, default_value);
            }

            Debug.LogFormat("Getting::{0}::{1}", key, default_value);
          
            return PlayerPrefs.GetFloat(key);
        }

        public static int Int(string key, int default_value = 0)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                Debug.LogWarningFormat("Missing Key::{0}\nDefault::{1}", key, default_value);
                PlayerPrefs.SetInt(key, default_value);
            }

            Debug.LogFormat("Getting::{0}::{1}", key, default_value);

            return PlayerPrefs.GetInt(key);
        }


    }
}
