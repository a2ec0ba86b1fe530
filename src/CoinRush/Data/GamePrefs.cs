/*
 * Static wrappers over PlayerPrefs that keep each key string in one place. Getters read through
 * GetPrefs.Int with a default for absent keys, and setters write PlayerPrefs directly. Yes/no
 * settings such as sound, haptics, first-time experience and played levels are stored as ints, not
 * bools.
 */
using System;
using UnityEngine;
using CoinRush.Utilities;

namespace CoinRush.Data
{
    /// <summary>
    /// Wrapper class for all game prefs, is a simple
    /// reference, do not use for logic
    /// </summary>
    public static class GamePrefs
    {
        public static class Currency
        {
            /// <summary>
            /// Renaming this key makes existing saves read as the default amount.
            /// </summary>
            public const string Key = "currency";

            public static int Get()
            {
                // A player with no saved currency starts with 20.
                return GetPrefs.Int(Key, 20);
            }

            public static void Set(int value)
            {
                PlayerPrefs.SetInt(Key, value);
            }
        }

        public static bool HasPlayedBefore()
        {
            // Any nonzero ftue value counts as played before, not just 1.
            return GetFirstTimeUserExperience() != 0;
        }

        public static bool HasLostOnce()
        {
            // Only a stored 1 counts as lost. A missing key or any other value reads as false.
            return (PlayerPrefs.GetInt(GamePrefsKeys.HasLostOnce, 0) == 1);
        }

        public static int GetNativeCampaignShouldShowCount()
        {
            return GetPrefs.Int("native_campaign_show_count", 0);
        }

        public static int GetFirstTimeUserExperience()
        {
            return GetPrefs.Int("ftue", 0);
        }
        
        public static int GetisSoundEnabled()
        {
            // Returns 0 when the key is absent, so callers see sound as 0 until a value is set.
            return GetPrefs.Int("is_sound_enabled", 0);
        }

        public static int GetisHapticsEnabled()
        {
            return GetPrefs.Int("is_haptics_enabled", 0);
        }

        public static int GetLevelCamera()
        {
            return GetPrefs.Int("level_camera", 0);
        }

        public static int GetCurrentLevel()
        {
            return GetPrefs.Int("current_level", 0);
        }

        public static int GetPlayedLevel(int index)
        {
            // Builds one key per index, so index 5 reads "played_level5". Unset levels read 0.
            return GetPrefs.Int("played_level" + index.ToString(), 0);
        }

        public static int GetHighestCompletedLevel()
        {
            return GetPrefs.Int("highest_completed_level", 0);
        }

        public static void SetLevelCamera(int index)
        {
            PlayerPrefs.SetInt("level_camera", index);
        }

        public static void SetPlayedLevel(int index, int value)
        {
            // Writes a separate key for each index, so marking one level does not affect the
            // others.
            PlayerPrefs.SetInt("played_level" + index.ToString(), value);
        }

        public static void SetCurrentLevel(int index)
        {
            PlayerPrefs.SetInt("current_level", index);
        }

        public static void SetIsSoundEnabled(int value)
        {
            PlayerPrefs.SetInt("is_sound_enabled", value);
        }

        public static void SetIsHapticsEnabled(int value)
        {
            PlayerPrefs.SetInt("is_haptics_enabled", value);
        }

        public static void SetHighestCompletedLevel(int index)
        {
            // Stores the value as given, with no check that it exceeds the previous highest.
            PlayerPrefs.SetInt("highest_completed_level", index);
        }

        public static void SetNativeCampaignShouldShowCount(int value)
        {
            PlayerPrefs.SetInt("native_campaign_show_count", value);
        }

        public static void SetHasLostOnce(int value)
        {
            PlayerPrefs.SetInt(GamePrefsKeys.HasLostOnce, value);
        }

        public static void SetFirstTimeUserExperience(int value)
        {
            PlayerPrefs.SetInt("ftue", value);
        }

        public static void SetTimeUtc(string key, DateTime time)
        {
            // Written with DateTime.ToString, so the text follows the current culture's format.
            // Reading it back needs a parse that uses the same format.
            PlayerPrefs.SetString(key, time.ToString());
        }
    }
}
