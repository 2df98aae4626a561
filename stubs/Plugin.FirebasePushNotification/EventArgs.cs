// Stand-in for the event arguments of Plugin.FirebasePushNotification (Firebase Cloud Messaging is
// not reached from here).
using System;
using System.Collections.Generic;

namespace Plugin.FirebasePushNotification
{
    /// <summary>
    /// This stub's error arguments carry no error type or message, unlike the plugin's, which
    /// report both.
    /// </summary>
    public class FirebasePushNotificationTokenEventArgs : EventArgs
    {
        public FirebasePushNotificationTokenEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }

    public class FirebasePushNotificationDataEventArgs : EventArgs
    {
        public FirebasePushNotificationDataEventArgs(IDictionary<string, object> data)
        {
            Data = data;
        }

        public IDictionary<string, object> Data { get; }
    }

    public class FirebasePushNotificationResponseEventArgs : EventArgs
    {
        public FirebasePushNotificationResponseEventArgs(IDictionary<string, object> data)
        {
            Data = data;
        }

        public IDictionary<string, object> Data { get; }
    }

    public class FirebasePushNotificationErrorEventArgs : EventArgs
    {
    }
}
