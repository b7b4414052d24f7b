/*
 * Logs Firebase Cloud Messaging traffic to the Unity console. While the component is enabled,
 * incoming messages and registration tokens go to two handlers that print their fields; nothing is
 * stored or forwarded.
 */
using Firebase.Messaging;
using UnityEngine;
namespace GALMEZA.Plugins.Firebase.Push
{
    public class FirebasePushController : MonoBehaviour
    {
        private void OnEnable()
        {
            FirebaseMessaging.MessageReceived += ListenMessageRecived;
            FirebaseMessaging.TokenReceived += ListenTokenReceived;
        }
        /// <summary>
        /// Mirrors OnEnable, so a disabled or destroyed component stops getting callbacks from the
        /// static events, which would otherwise keep holding a reference to it.
        /// </summary>
        private void OnDisable()
        {
            FirebaseMessaging.MessageReceived -= ListenMessageRecived;
            FirebaseMessaging.TokenReceived -= ListenTokenReceived;
        }
        private void ListenMessageRecived(object sender, MessageReceivedEventArgs messageReceived)
        {
            Debug.Log($"[{nameof(FirebasePushController)}] -> MessageRecived");
            Debug.Log($"[{nameof(FirebasePushController)}] -> MessageId:          {messageReceived.Message.MessageId}");
            Debug.Log($"[{nameof(FirebasePushController)}] -> NotificationOpened: {messageReceived.Message.NotificationOpened}");
            Debug.Log($"[{nameof(FirebasePushController)}] -> RawData:            {messageReceived.Message.RawData}");
            Debug.Log($"[{nameof(FirebasePushController)}] -> CollapseKey:        {messageReceived.Message.CollapseKey}");
            // Notification is null when the message has no notification payload, so the
            // null-conditional prints an empty value instead of throwing.
            Debug.Log($"[{nameof(FirebasePushController)}] -> Notification.Badge: {messageReceived.Message.Notification?.Badge}");
            Debug.Log($"[{nameof(FirebasePushController)}] -> Notification.Body:  {messageReceived.Message.Notification?.Body}");
        }
        private void ListenTokenReceived(object sender, TokenReceivedEventArgs tokenReceivede)
        {
            Debug.Log($"[{nameof(FirebasePushController)}] -> TokenReceived");
            // The full registration token goes to the log.
            Debug.Log($"[{nameof(FirebasePushController)}] -> Token:              {tokenReceivede.Token}");
        }
    }
}
