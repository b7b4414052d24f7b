// Stand-in for Stan's Assets Google Analytics: the tracker and the hits it sends, logged. Shaped to
// the game's calls (a static Client in SA.Analytics.Google.Manager).
using UnityEngine;

public class AndroidGoogleAnalytics : SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>
{
    public void StartTracking()
    {
        Debug.Log("[AndroidGoogleAnalytics] -> StartTracking");
    }
}

namespace SA.Analytics.Google.Manager
{
    public static class Client
    {
        /// <summary>
        /// Only logs the hit; the plug-in's client sends each hit to Google Analytics, but here
        /// nothing leaves the machine.
        /// </summary>
        static void Hit(string kind, params object[] values) => Debug.Log($"[GA] -> {kind}: {string.Join(" | ", values)}");

        public static void SendUserTimingHit(string category, string variable, int time, string label) => Hit("Timing", category, variable, time, label);
        /// <summary>
        /// nonInteraction is ignored and is not even logged.
        /// </summary>
        public static void SendEventHit(string category, string action, string label, int value, int contentGroupIndex, string contentGroupName, bool nonInteraction)
            => Hit("Event", category, action, label, value, contentGroupIndex, contentGroupName);
        public static void SendScreenHit(string screenName) => Hit("Screen", screenName);
        public static void SendPageHit(string page, string provider, bool trackLevelName) => Hit("Page", page, provider, trackLevelName);
        public static void SendTransactionHit(string id, string affiliation, string currencyCode, float revenue, float shipping, float tax)
            => Hit("Transaction", id, affiliation, currencyCode, revenue, shipping, tax);
        public static void SendItemHit(string transactionId, string name, string sku, float price, int quantity, string category, string currencyCode)
            => Hit("Item", transactionId, name, sku, price, quantity, category, currencyCode);
    }
}
