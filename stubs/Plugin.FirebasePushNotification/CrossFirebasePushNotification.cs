// Stand-in for Plugin.FirebasePushNotification (Firebase Cloud Messaging is not reached from here):
// no message or token arrives from a service; RefreshToken, Receive and Open raise the events as the
// device does when a token is issued, a notification comes in or the user opens it. The topic
// subscriptions are kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Plugin.FirebasePushNotification
{
    public static class CrossFirebasePushNotification
    {
        public static IFirebasePushNotification Current { get; } = new FirebasePushNotification();
    }

    public interface IFirebasePushNotification
    {
        event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;

        event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;

        event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationDeleted;

        event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;

        event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationAction;

        event EventHandler<FirebasePushNotificationErrorEventArgs> OnNotificationError;

        string Token { get; }

        string[] SubscribedTopics { get; }

        void RegisterForPushNotifications();

        void Subscribe(string topic);

        void Subscribe(string[] topics);

        void Unsubscribe(string topic);

        void Unsubscribe(string[] topics);

        void UnsubscribeAll();
    }

    public class FirebasePushNotification : IFirebasePushNotification
    {
        readonly List<string> topics = new List<string>();

        public event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;

        public event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;

        public event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationDeleted;

        public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;

        public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationAction;

        public event EventHandler<FirebasePushNotificationErrorEventArgs> OnNotificationError;

        public string Token { get; private set; }

        /// <summary>A new token is issued to the device.</summary>
        public void RefreshToken(string token)
        {
            Token = token;
            OnTokenRefresh?.Invoke(this, new FirebasePushNotificationTokenEventArgs(token));
        }

        /// <summary>A notification with the data arrives.</summary>
        public void Receive(IDictionary<string, object> data) => OnNotificationReceived?.Invoke(this, new FirebasePushNotificationDataEventArgs(data));

        /// <summary>The user opens a notification with the data.</summary>
        public void Open(IDictionary<string, object> data) => OnNotificationOpened?.Invoke(this, new FirebasePushNotificationResponseEventArgs(data));

        public string[] SubscribedTopics
        {
            get
            {
                lock (topics)
                {
                    return topics.ToArray();
                }
            }
        }

        public void RegisterForPushNotifications()
        {
            // No messaging service to register with: no token is issued.
        }

        public void Subscribe(string topic)
        {
            Subscribe(new[] { topic });
        }

        public void Subscribe(string[] topics)
        {
            lock (this.topics)
            {
                foreach (var topic in topics.Where(t => !string.IsNullOrEmpty(t) && !this.topics.Contains(t)))
                {
                    this.topics.Add(topic);
                }
            }
        }

        public void Unsubscribe(string topic)
        {
            Unsubscribe(new[] { topic });
        }

        public void Unsubscribe(string[] topics)
        {
            lock (this.topics)
            {
                foreach (var topic in topics)
                {
                    this.topics.Remove(topic);
                }
            }
        }

        public void UnsubscribeAll()
        {
            lock (topics)
            {
                topics.Clear();
            }
        }
    }
}
