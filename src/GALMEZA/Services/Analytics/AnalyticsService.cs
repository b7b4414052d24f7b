/*
 * Static front end over two analytics clients. Start begins Google Analytics tracking and a
 * DevToDev session, and OnDestroy ends that session. The static Send methods forward hits to the
 * Google Analytics Client, and the label overload of SendEvent also sends a DevToDev custom event.
 * The int, float and two-argument overloads all reduce to that label overload.
 */
using UnityEngine;
using GALMEZA.Portable.Singletons;

namespace GALMEZA.Services.Analytics
{
    using DevToDev;
    using GameAnalyticsSDK;
    using SA.Common.Pattern;
    using SA.Analytics.Google;

    using SA.Analytics.Google.Manager;

    /// <summary>
    /// Analytics service singleton.
    /// </summary>
    public class AnalyticsService : SingletonMonoBehaviour<AnalyticsService>
    {
        private void Start()
        {
            Singleton<AndroidGoogleAnalytics>.Instance.StartTracking();
            Analytics.Initialize("YOUR_DEVTODEV_APP_ID", "YOUR_DEVTODEV_SECRET_KEY");
            Analytics.StartSession();

            // systemMemorySize is reported in megabytes; below 850 the device model and name are
            // sent as the action of a Low Device event.
            if (SystemInfo.systemMemorySize < 850)
                AnalyticsService.SendEvent("Low Device", SystemInfo.deviceModel + " | " + SystemInfo.deviceName, "SystemInfo.systemMemorySize < 850");
        }

        public static void TrackTime(string category, string variable, int time, string label)
        {
            Client.SendUserTimingHit(category, variable, time, label);
        }


        public static void SendEvent(string category, string action)
        {
            // With exactly two arguments this overload is the exact match; it forwards an empty
            // label to the string overload with the group None.
            AnalyticsService.SendEvent(category, action, string.Empty);
        }

        public static void SendEvent(string category, string action, int value = 0, GA_ContentGroup group = GA_ContentGroup.None)
        {
            AnalyticsService.SendEvent(category, action, value.ToString(), group);
        }

        public static void SendEvent(string category, string action, float value = 0f, GA_ContentGroup group = GA_ContentGroup.None)
        {
            // The float is turned into text with the current culture's ToString, so the decimal
            // separator in the label can vary with the device locale.
            AnalyticsService.SendEvent(category, action, value.ToString(), group);
        }

        public static void SendEvent(string category, string action, string lable = "", GA_ContentGroup group = GA_ContentGroup.None)
        {
            var eventParams = new CustomEventParams();
            eventParams.AddParam(action, lable);

            Analytics.CustomEvent(category, eventParams);

            // The value is fixed at 0, and the group is passed both as its integer value and as
            // its name.
            Client.SendEventHit(category, action, lable, 0, (int)group, group.ToString(), false);
        }

        public static void SendEvent(string category, string action, string lable, int worth)
        {
            // This overload skips DevToDev and sends the given worth, with -1 and an empty string
            // where the other overload passes the group.
            Client.SendEventHit(category, action, lable, worth, -1, string.Empty, false);
        }

        public static void SendScreen(string screenName)
        {
            Client.SendScreenHit(screenName);
        }

        public static void SendPage(string pageName, string provider, bool trackLevelName = false)
        {
            Client.SendPageHit(pageName, provider, trackLevelName);
        }

        public static void SendTransaction(string id, string affiliation = "", string currencyCode = "", float revenue = 0f, float shipping = 0f, float tax = 0f)
        {
            Client.SendTransactionHit(id, affiliation, currencyCode, revenue, shipping, tax);
        }

        public static void SendInApp(string transactionId, string name, string SKU, float price, int quantity = 1, string category = "", string currencyCode = "")
        {
            Client.SendItemHit(transactionId, name, SKU, price, quantity, category, currencyCode);
        }

        private void OnDestroy()
        {
            Analytics.EndSession();
        }
    }
}
