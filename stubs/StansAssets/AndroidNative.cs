// Stand-in for Stan's Assets Android Native: the toast notification, logged.
using UnityEngine;

public class AndroidNotificationManager : SA.Common.Pattern.Singleton<AndroidNotificationManager>
{
    public void ShowToastNotification(string text)
    {
        Debug.Log("[AndroidNotificationManager] -> Toast: " + text);
    }
}
