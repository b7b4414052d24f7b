using UnityEngine;

/// <summary>
/// The store of the currencies: PlayerPrefs under the same keys.
/// </summary>
public static class SafePlayerPrefs
{
    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }
}
