// Stand-in for Plugin.FirebasePushNotification (Firebase Cloud Messaging is not reached from here):
// the events are declared but no message or token ever arrives, so Token stays null; the topic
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

    class FirebasePushNotification : IFirebasePushNotification
    {
        readonly List<string> topics = new List<string>();

        public event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;

        public event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;

        public event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationDeleted;

        public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;

        public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationAction;

        public event EventHandler<FirebasePushNotificationErrorEventArgs> OnNotificationError;

        public string Token { get; }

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
