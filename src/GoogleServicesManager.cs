/*
 * Asks the Google Play plugin for the device's Google accounts and logs their count and names when
 * they arrive.
 */
using System.Collections.Generic;
using GALMEZA.Portable.Singletons;
using UnityEngine;

/// <summary>
/// Google services of the device: lists the Google accounts it holds.
/// </summary>
public class GoogleServicesManager : SingletonMonoBehaviour<GoogleServicesManager>
{
    public void LoadAvalibleAccs()
    {
        // Subscribing before the request keeps an immediate reply from being missed;
        // OnAccountsLoaded removes itself afterwards.
        GooglePlayManager.ActionAvailableDeviceAccountsLoaded += OnAccountsLoaded;
        GooglePlayManager.Instance.RetrieveDeviceGoogleAccounts();
    }

    private void OnAccountsLoaded(List<string> accounts)
    {
        GooglePlayManager.ActionAvailableDeviceAccountsLoaded -= OnAccountsLoaded;
        Debug.Log($"[GoogleServicesManager] -> Accounts: {accounts.Count} {string.Join(", ", accounts)}");
    }
}
