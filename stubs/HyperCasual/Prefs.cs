// Stand-in for the HyperCasual framework's prefs wrapper and statistics service.
using UnityEngine;

namespace HyperCasual
{
    public static class HCPlayerPrefs
    {
        public static string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }
    }

    /// <summary>
    /// Named player statistics, kept in PlayerPrefs under "stat_" + name.
    /// </summary>
    public static class StatisticsService
    {
        private const string Prefix = "stat_";

        public static void SetStat(string name, int value)
        {
            Debug.LogFormat("StatisticsService::Setting::{0}::{1}", name, value);
            PlayerPrefs.SetInt(Prefix + name, value);
        }

        public static int GetStat(string name)
        {
            return PlayerPrefs.GetInt(Prefix + name, 0);
        }
    }
}
