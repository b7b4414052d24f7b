// Stand-in for the DevToDev analytics SDK: the session and the custom events it is given, logged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DevToDev
{
    public static class Analytics
    {
        /// <summary>
        /// Only logs the app id and ignores the secret key, while the real SDK starts its tracking
        /// with both keys.
        /// </summary>
        public static void Initialize(string appId, string secretKey) => Debug.Log("[DevToDev] -> Initialize " + appId);
        public static void StartSession() => Debug.Log("[DevToDev] -> StartSession");
        public static void EndSession() => Debug.Log("[DevToDev] -> EndSession");
        public static void CustomEvent(string eventName, CustomEventParams eventParams)
            => Debug.Log($"[DevToDev] -> CustomEvent {eventName}: {string.Join(", ", eventParams.Values.Select(p => p.Key + "=" + p.Value))}");
    }

    public class CustomEventParams
    {
        internal readonly List<KeyValuePair<string, object>> Values = new List<KeyValuePair<string, object>>();
        public void AddParam(string key, string value) => Values.Add(new KeyValuePair<string, object>(key, value));
        public void AddParam(string key, double value) => Values.Add(new KeyValuePair<string, object>(key, value));
        public void AddParam(string key, int value) => Values.Add(new KeyValuePair<string, object>(key, value));
    }
}
