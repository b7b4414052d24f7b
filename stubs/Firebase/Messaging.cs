// Stand-in for Firebase Cloud Messaging (Firebase.Messaging): the static events through which
// messages and the registration token arrive. Nothing arrives from a server here: Deliver and
// DeliverToken (stand-in only) raise them.
using System;

namespace Firebase.Messaging
{
    public class FirebaseNotification
    {
        public string Badge { get; set; }
        public string Body { get; set; }
    }

    public class FirebaseMessage
    {
        public string MessageId { get; set; }
        public bool NotificationOpened { get; set; }
        public byte[] RawData { get; set; }
        public string CollapseKey { get; set; }
        public FirebaseNotification Notification { get; set; }
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(FirebaseMessage message) { Message = message; }
        public FirebaseMessage Message { get; }
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token) { Token = token; }
        public string Token { get; }
    }

    public static class FirebaseMessaging
    {
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;

        /// <summary>Stand-in only: a message arrives.</summary>
        public static void Deliver(FirebaseMessage message) => MessageReceived?.Invoke(null, new MessageReceivedEventArgs(message));
        /// <summary>Stand-in only: the registration token arrives.</summary>
        public static void DeliverToken(string token) => TokenReceived?.Invoke(null, new TokenReceivedEventArgs(token));
    }
}
