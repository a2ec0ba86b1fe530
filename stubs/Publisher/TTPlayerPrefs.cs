// Stand-in for the publisher SDK's prefs wrapper.
using UnityEngine;

public static class TTPlayerPrefs
{
    public static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }
}
