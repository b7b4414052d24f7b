// Stand-in for Stan's Assets Google Play services: the sign-in (Connect signs the player in; the
// player's icon is a blank placeholder), the device's Google accounts (none on this machine), and
// the saved games, kept as files in SavedGames/ in the data folder. Shaped to the game's calls:
// ActionGameSaveResult carries the result of a save and of a load.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

public class GooglePlayConnection : SA.Common.Pattern.Singleton<GooglePlayConnection>
{
    public static GPConnectionState State { get; private set; } = GPConnectionState.STATE_DISCONNECTED;

    public void Connect()
    {
        GooglePlayManager.Instance.player = new GooglePlayerTemplate { icon = new Texture2D(96, 96) { name = "PlayerIcon" } };
        State = GPConnectionState.STATE_CONNECTED;
        Debug.Log("[GooglePlayConnection] -> Connected");
    }
}

public class GooglePlayerTemplate
{
    public Texture2D icon;
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
    public GooglePlayerTemplate player;

    public static event Action<List<string>> ActionAvailableDeviceAccountsLoaded;

    public void RetrieveDeviceGoogleAccounts()
    {
        ActionAvailableDeviceAccountsLoaded?.Invoke(new List<string>());
    }
}

public class GooglePlayResult
{
    public bool isSuccess;
    public string Message;
}

public class GP_Snapshot
{
    public byte[] bytes;
}

public class GP_SpanshotLoadResult : GooglePlayResult
{
    public GP_Snapshot Snapshot;
}

public class GooglePlaySavedGamesManager : SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>
{
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;

    static string Folder => Path.Combine(Application.persistentDataPath, "SavedGames");

    /// <summary>
    /// The description is ignored, unlike Google Play's saved games, which store one with each
    /// snapshot; here the data is only a local file, and a save under the same name overwrites it.
    /// </summary>
    public void CreateNewSnapshot(string name, string description, byte[] data)
    {
        Directory.CreateDirectory(Folder);
        File.WriteAllBytes(Path.Combine(Folder, name), data);
        Debug.Log($"[GooglePlaySavedGamesManager] -> Saved {name}: {data.Length} bytes");
        ActionGameSaveResult?.Invoke(Result(data));
    }

    public void LoadSpanshotByName(string name)
    {
        string file = Path.Combine(Folder, name);
        Debug.Log($"[GooglePlaySavedGamesManager] -> Load {name}: {(File.Exists(file) ? "found" : "not found")}");
        ActionGameSaveResult?.Invoke(File.Exists(file)
            ? Result(File.ReadAllBytes(file))
            : new GP_SpanshotLoadResult { isSuccess = false, Message = "Snapshot not found: " + name });
    }

    /// <summary>
    /// Unlike Google Play, which opens its saved games screen, nothing is shown here; the stored
    /// names are only logged, sorted and capped at the given count.
    /// </summary>
    public void ShowSavedGamesUI(string title, int maxNumberOfSavedGamesToShow)
    {
        string[] names = Directory.Exists(Folder) ? Directory.GetFiles(Folder).Select(Path.GetFileName).OrderBy(n => n).Take(maxNumberOfSavedGamesToShow).ToArray() : new string[0];
        Debug.Log($"[GooglePlaySavedGamesManager] -> {title}: {string.Join(", ", names)}");
    }

    static GP_SpanshotLoadResult Result(byte[] data)
        => new GP_SpanshotLoadResult { isSuccess = true, Message = "Success", Snapshot = new GP_Snapshot { bytes = data } };
}
