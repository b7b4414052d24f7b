using System;
using GALMEZA.Portable.Singletons;

/// <summary>
/// The player's data in the cloud: one Google Play saved game per key.
/// </summary>
public class CloudServicesManager : AutoSingletonMonoBehaviour<CloudServicesManager>
{
    public const int MAX_SAVED_GAMES_SHOWN = 10;

    public void SaveData(string key, byte[] data)
    {
        GooglePlaySavedGamesManager.Instance.CreateNewSnapshot(key, key, data);
    }

    public void SaveData(string key, int value)
    {
        SaveData(key, BitConverter.GetBytes(value));
    }

    /// <summary>
    /// Loads the saved game of the key; the callback, if any, gets this load's result once.
    /// </summary>
    public void LoadData(string key, Action<GP_SpanshotLoadResult> onLoaded)
    {
        Action<GP_SpanshotLoadResult> once = null;
        once = result =>
        {
            GooglePlaySavedGamesManager.ActionGameSaveResult -= once;
            onLoaded?.Invoke(result);
        };
        GooglePlaySavedGamesManager.ActionGameSaveResult += once;
        GooglePlaySavedGamesManager.Instance.LoadSpanshotByName(key);
    }

    public void ShowSavedGamesUI()
    {
        GooglePlaySavedGamesManager.Instance.ShowSavedGamesUI("Saved games", MAX_SAVED_GAMES_SHOWN);
    }
}
