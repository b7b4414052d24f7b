/*
 * Keeps currency balances in SafePlayerPrefs under string keys. Every change goes through
 * RaiseOnCurrencyChanged, which sends analytics for any non-zero gold and soft balance and saves
 * both to the cloud before notifying listeners. Load fetches a cloud value only for a balance that
 * is zero locally, and the callbacks apply it only if that balance is still zero when the data
 * arrives.
 */
using UnityEngine;
using GALMEZA.Services.Analytics;

public static class Wallet
{
    public const string GOLD_PREFS_NAME = "GOLD";
    public const string SOFT_PREFS_NAME = "SOFT";
    public const string SLOT_KEY = "SLOT";

    public static bool Spend(string currencyCode, int value)
    {
        // Zero or negative amounts are refused and return false, so Spend cannot add money.
        if (value <= 0) {
            Debug.Log("Wallet Spend <= 0 " + value);
            return false;
        }

        int lastState = SafePlayerPrefs.GetInt(currencyCode);
        // With 50 held, spending 30 leaves 20 and returns true. Spending 60 returns false and
        // changes nothing.
        bool result = lastState >= value;

        if (result)
        {
            lastState -= value;
            SafePlayerPrefs.SetInt(currencyCode, lastState);
            RaiseOnCurrencyChanged(currencyCode);
        }

        return result;
    }

    public static void AddCurrency(string currencyCode, int value)
    {
        // Zero or negative amounts are ignored without an event.
        if (value <= 0)
            return;

        Debug.LogWarning("[Wallet] -> Add: " + currencyCode + " " + value);

        // The new total is not checked against int.MaxValue.
        int lastState = SafePlayerPrefs.GetInt(currencyCode) + value;

        SafePlayerPrefs.SetInt(currencyCode, lastState);

        RaiseOnCurrencyChanged(currencyCode);
    }

    public static int GetCurrency(string currencyCode)
    {
        return SafePlayerPrefs.GetInt(currencyCode);
    }

    public static event System.Action<string> OnCurrencyChanged;
    public static void RaiseOnCurrencyChanged(string currencyCode)
    {
        // Saving happens before listeners are told, so analytics and the cloud already hold the
        // new value.
        Save();
        if (OnCurrencyChanged != null)
            OnCurrencyChanged(currencyCode);

    }

    static void Save()
    {
        if (GetCurrency(GOLD_PREFS_NAME) != 0)
        {
            AnalyticsService.SendEvent(
                "Wallet", "GoldValue",
                GetCurrency(GOLD_PREFS_NAME).ToString());
        }

        if (GetCurrency(SOFT_PREFS_NAME) != 0)
        {
            AnalyticsService.SendEvent(
                "Wallet", "SoftValue",
                GetCurrency(SOFT_PREFS_NAME).ToString());
        }

        SaveToGoogleCloud();
    }

    static void SaveToGoogleCloud()
    {

        // Both balances are written on every change, whichever currency changed.
        CloudServicesManager.Instance.SaveData(GOLD_PREFS_NAME, GetCurrency(GOLD_PREFS_NAME));
        CloudServicesManager.Instance.SaveData(SOFT_PREFS_NAME, GetCurrency(SOFT_PREFS_NAME));
    }

    public static void Load()
    {
        // A non-zero local balance is trusted and not read from the cloud.
        if (SafePlayerPrefs.GetInt(GOLD_PREFS_NAME) == 0)
        {
            CloudServicesManager.Instance.LoadData(GOLD_PREFS_NAME, SetGold);
        }

        if (SafePlayerPrefs.GetInt(SOFT_PREFS_NAME) == 0)
        {
            CloudServicesManager.Instance.LoadData(SOFT_PREFS_NAME, SetSoft);
        }
    }

    static void SetSoft(GP_SpanshotLoadResult gpSpanshotLoadResult)
    {
        Debug.Log("Cris " + FormatBytes(gpSpanshotLoadResult.Snapshot.bytes));

        // An empty snapshot means nothing was saved, and the local value stays as it is.
        if (gpSpanshotLoadResult.Snapshot.bytes.Length == 0)
            return;

        // The first four bytes are read as an Int32 in the platform's byte order.
        int data = System.BitConverter.ToInt32(gpSpanshotLoadResult.Snapshot.bytes, 0);
        // Checked again because the load is asynchronous and coins may have been earned meanwhile.
        // This path raises the event directly and skips Save, so it does not write the value back
        // to the cloud.
        if (SafePlayerPrefs.GetInt(SOFT_PREFS_NAME) == 0)
        {
            SafePlayerPrefs.SetInt(SOFT_PREFS_NAME, data);
            if (OnCurrencyChanged != null)
                OnCurrencyChanged(SOFT_PREFS_NAME);
        }
    }
    static string FormatBytes(byte[] bytes)
    {
        // Produces log text such as "|0A 00 00 00 ", two hex digits per byte.
        string s = "|";
        foreach (byte b in bytes)
        {
            s += string.Format("{0:X2} ", b);
        }
        return s;
    }

    static void SetGold(GP_SpanshotLoadResult gpSpanshotLoadResult)
    {
        Debug.Log("Gold " + FormatBytes(gpSpanshotLoadResult.Snapshot.bytes));
        if (gpSpanshotLoadResult.Snapshot.bytes.Length == 0)
            return;
        int data = System.BitConverter.ToInt32(gpSpanshotLoadResult.Snapshot.bytes, 0);
        // Applies only if gold is still zero locally, for the same reason as for soft currency.
        if (SafePlayerPrefs.GetInt(GOLD_PREFS_NAME) == 0)
        {
            SafePlayerPrefs.SetInt(GOLD_PREFS_NAME, data);
            if (OnCurrencyChanged != null)
                OnCurrencyChanged(GOLD_PREFS_NAME);
        }
    }
}
