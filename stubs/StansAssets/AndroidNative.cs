// Stand-in for Stan's Assets Android Native: the toast notification and the billing's product details request, logged.
using UnityEngine;

public class AndroidNotificationManager : SA.Common.Pattern.Singleton<AndroidNotificationManager>
{
    public void ShowToastNotification(string text)
    {
        Debug.Log("[AndroidNotificationManager] -> Toast: " + text);
    }
}

/// <summary>Android Native's billing: the products' details are those of the catalogue, asked for and logged.</summary>
public class AndroidInAppPurchaseManager : SA.Common.Pattern.Singleton<AndroidInAppPurchaseManager>
{
    public static AndroidInAppPurchaseManager Client => Instance;

    public void RetrieveProducDetails()
    {
        Debug.Log("[AndroidInAppPurchaseManager] -> RetrieveProducDetails");
    }
}
