// Stand-in for the PlayerPrefsUtility encrypted-prefs package: values go through PlayerPrefs under the same key, as they are; this stand-in does not encrypt.
using UnityEngine;

public static class PlayerPrefsUtility
{
    // Nothing to migrate: plain values are already what this stand-in reads.
    public static bool EnableMigrateFromDecripted { get; set; }

    public static int GetEncryptedInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetEncryptedInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static string GetEncryptedString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetEncryptedString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
}
