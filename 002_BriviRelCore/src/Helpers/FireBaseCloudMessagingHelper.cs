/*
 * Wires the Firebase push-notification plugin into the app. InitFireBaseEvent registers the device
 * and attaches the private handlers, and the topic methods control which topics the device listens
 * to through the platform IFireBaseHelperService. Incoming payloads are read from their Types,
 * Value and Title keys into Settings, where other code can pick them up. The opened handler also
 * publishes a Prism event after storing them. Token refresh saves the new token, and the remaining
 * handlers only log the serialized event arguments.
 */
using System;
using BriviRel.Core.Interfaces;
using BriviRel.Utilities;
using Plugin.FirebasePushNotification;
using PrismAPI = Prism;

using Xamarin.Forms;
using Newtonsoft.Json;
using Prism.Ioc;
using Prism.Events;

namespace BriviRel.Core.Helpers
{
    public static class FireBaseCloudMessagingHelper
    {
        /// <summary>
        /// Registers first and then attaches one handler per plugin event; the handlers are
        /// private, so this method is the only place they get wired.
        /// </summary>
        public static void InitFireBaseEvent()
        {
            CrossFirebasePushNotification.Current.RegisterForPushNotifications();
            CrossFirebasePushNotification.Current.OnTokenRefresh += Current_OnTokenRefresh;
            CrossFirebasePushNotification.Current.OnNotificationAction += Current_OnNotificationAction;
            CrossFirebasePushNotification.Current.OnNotificationDeleted += Current_OnNotificationDeleted;
            CrossFirebasePushNotification.Current.OnNotificationError += Current_OnNotificationError;
            CrossFirebasePushNotification.Current.OnNotificationOpened += Current_OnNotificationOpened;
            CrossFirebasePushNotification.Current.OnNotificationReceived += Current_OnNotificationReceived;
        }

        /// <summary>
        /// Does nothing for Guid.Empty, leaving existing subscriptions as they are; for any other
        /// id it clears through UnSubscribeAll, then subscribes to the user's own topic and the
        /// shared "all" topic.
        /// </summary>
        public static void SubscribedUserTopic(Guid userID)
        {
            if (userID != Guid.Empty)
            {
                // The "N" format gives 32 hex digits with no hyphens or braces, and lowering keeps
                // the topic name in one consistent case.
                var currenttopic = userID.ToString("N").ToLower();
                var helper = DependencyService.Get<IFireBaseHelperService>();
                // Clearing first keeps a topic from a previously signed-in user from staying
                // subscribed alongside the new one.
                helper.UnSubscribeAll();
                helper.SubscribeTopicAsync(currenttopic ?? "");
                helper.SubscribeTopicAsync("all");
            }
        }

        /// <summary>
        /// Delegates wholly to UnSubscribeAll on the platform service, with no id check.
        /// </summary>
        public static void UnSubscribedUserTopic()
        {
            var helper = DependencyService.Get<IFireBaseHelperService>();
            helper.UnSubscribeAll();
        }

        /// <summary>
        /// Stores the payload in Settings but publishes nothing, unlike
        /// Current_OnNotificationOpened, so a received message only takes effect once something
        /// reads Settings.
        /// </summary>
        private static void Current_OnNotificationReceived(object source, FirebasePushNotificationDataEventArgs e)
        {
            Logger.WriteDebug("OnNotificationReceived:" + JsonConvert.SerializeObject(e));
            if (e.Data != null)
            {
                // Check if type key exist
                if (e.Data.TryGetValue("Types", out object type))
                {
                    // Force update app
                    if (type.ToString() == "5")
                    {
                        // Type "5" only raises the update flag; Value and Title are ignored and
                        // the previously stored notification fields are left as they were.
                        Settings.IsUpdateApp = true;
                    }
                    else
                    {
                        // Check if key value exist
                        if (e.Data.TryGetValue("Value", out object value))
                        {
                            // Title is optional value
                            e.Data.TryGetValue("Title", out object title);
                            // A payload with Types but no Value is dropped, so the three fields
                            // are written together; a missing Title is stored as an empty string.
                            Settings.ReceivedNotificationType = type.ToString();
                            Settings.ReceivedNotificationValue = value.ToString();
                            Settings.ReceivedNotificationTitle = title?.ToString() ?? string.Empty;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same parsing as the received handler, but the "5" case returns before any
        /// event, and a stored notification is followed by publishing
        /// FireBaseNotificationOpenedEvent with true.
        /// </summary>
        private static void Current_OnNotificationOpened(object source, FirebasePushNotificationResponseEventArgs e)
        {
            Logger.WriteDebug("OnNotificationOpened:" + JsonConvert.SerializeObject(e));
            if (e != null)
                if (e.Data != null)
                {
                    // Check if type key exist
                    if (e.Data.TryGetValue("Types", out object type))
                    {
                        // Force update app
                        if (type.ToString() == "5")
                        {
                            Settings.IsUpdateApp = true; return;
                        }

                        // Check if key value exist
                        if (e.Data.TryGetValue("Value", out object value))
                        {
                            // Title is optional value
                            e.Data.TryGetValue("Title", out object title);
                            Settings.ReceivedNotificationType = type.ToString();
                            Settings.ReceivedNotificationValue = value.ToString();
                            Settings.ReceivedNotificationTitle = title?.ToString() ?? string.Empty;

                            // Publishing after the Settings writes means subscribers that read
                            // those fields see this notification's values; the aggregator is
                            // resolved from the Prism container on each call.
                            var sumitEvent = PrismAPI.PrismApplicationBase.Current.Container.Resolve<IEventAggregator>().GetEvent<FireBaseNotificationOpenedEvent>();
                            sumitEvent.Publish(true);
                        }
                    }
                }
        }

        private static void Current_OnNotificationError(object source, FirebasePushNotificationErrorEventArgs e)
        {
            Logger.WriteDebug("OnNotificationError:" + JsonConvert.SerializeObject(e));
        }

        private static void Current_OnNotificationDeleted(object source, FirebasePushNotificationDataEventArgs e)
        {
            Logger.WriteDebug("OnNotificationDeleted:" + JsonConvert.SerializeObject(e));
        }

        private static void Current_OnNotificationAction(object source, FirebasePushNotificationResponseEventArgs e)
        {
            Logger.WriteDebug("OnNotificationAction:" + JsonConvert.SerializeObject(e));
        }

        private static void Current_OnTokenRefresh(object source, FirebasePushNotificationTokenEventArgs e)
        {
            // The token is only kept in Settings; nothing here forwards it elsewhere.
            Settings.CurrentFirebaseToken = e.Token;
        }
    }
}
