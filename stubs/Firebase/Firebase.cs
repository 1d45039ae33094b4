// Stand-in for Firebase (app dependencies and Cloud Messaging): topic subscriptions do nothing; a test raises the
// message and token events (FirebaseMessaging.RaiseMessageReceived / RaiseTokenReceived).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public sealed class FirebaseApp
    {
        public static DependencyStatus TestStatus = DependencyStatus.Available;

        /// <summary>
        /// Returns whatever a test put in TestStatus, Available by default, instead of checking the
        /// device.
        /// </summary>
        public static DependencyStatus CheckDependencies() { return TestStatus; }
        /// <summary>
        /// Finishes at once without changing anything; Firebase on Android tries to install or
        /// update Google Play services.
        /// </summary>
        public static Task FixDependenciesAsync() { return Task.CompletedTask; }
    }
}

namespace Firebase.Messaging
{
    public sealed class FirebaseNotification
    {
        public string Tag { get; set; }
    }

    public sealed class FirebaseMessage
    {
        public FirebaseNotification Notification { get; set; }
        public IDictionary<string, string> Data { get; set; } = new Dictionary<string, string>();
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(FirebaseMessage message) { Message = message; }
        public FirebaseMessage Message { get; private set; }
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token) { Token = token; }
        public string Token { get; private set; }
    }

    public static class FirebaseMessaging
    {
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;

        public static void Subscribe(string topic) { }
        public static void Unsubscribe(string topic) { }

        public static void RaiseMessageReceived(FirebaseMessage message)
        {
            if (MessageReceived != null) MessageReceived(null, new MessageReceivedEventArgs(message));
        }

        public static void RaiseTokenReceived(string token)
        {
            if (TokenReceived != null) TokenReceived(null, new TokenReceivedEventArgs(token));
        }
    }
}
