/*
 * Holds the active server address as static state, chosen by index into SERVERS_STRINGS, and sets
 * the save slot from the same index.
 */
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Portable.Singletons;
using UnityEngine;

public class ServerManager : SingletonMonoBehaviour<ServerManager>
{
    public const string LOGIN_PATH = "http://auth.example";
    public const string OS = "Android";
    public const string BUNDLE_INDIFICATOR = "com.example.app";

    /// <summary>
    /// True once Initialize has set a non-empty address.
    /// </summary>
    public static bool IsInited => !string.IsNullOrEmpty(ActiveServer);

    [ContextMenu("Debug")]
    public void ToConsole()
    {
        Debug.Log("IsInited " + IsInited);
        Debug.Log("ActiveServer " + ActiveServer);
    }

    public static string[] SERVERS_STRINGS = new string[] { "", "http://server1.example", "http://server1.example", "http://server2.example", "http://server3.example" };

    public static string _activeServer;

    /// <summary>
    /// Null if not set manual on
    /// </summary>
    public static string ActiveServer { get => _activeServer; private set => _activeServer = value; }

    /// <summary>
    /// Sets SaveController.GlobalSaveId to id so saves are keyed by the same index, then picks the
    /// address at that index. An id outside the array throws IndexOutOfRangeException.
    /// </summary>
    public void Initialize(int id)
    {
        SaveController.GlobalSaveId = id;
        ActiveServer = SERVERS_STRINGS[id];
    }
}
