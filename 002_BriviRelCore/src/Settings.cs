using System.Globalization;
using BriviRel.Entities;
using BriviRel.Service.Resource;
using BriviRel.Utilities;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace BriviRel.Core
{
    /// <summary>The user's settings, kept on the device between runs.</summary>
    public static class Settings
    {
        /// <summary>True once the local data has been set up on this device.</summary>
        public static bool IsFistInstallApp
        {
            get => Preferences.Get(nameof(IsFistInstallApp), false);
            set => Preferences.Set(nameof(IsFistInstallApp), value);
        }

        /// <summary>True when the local data must be set up again.</summary>
        public static bool IsChangeDataLocalDB
        {
            get => Preferences.Get(nameof(IsChangeDataLocalDB), false);
            set => Preferences.Set(nameof(IsChangeDataLocalDB), value);
        }

        /// <summary>The user name kept by "remember me", or empty.</summary>
        public static string UserName
        {
            get => Preferences.Get(nameof(UserName), string.Empty);
            set => Preferences.Set(nameof(UserName), value);
        }

        /// <summary>The password kept by "remember me", or empty.</summary>
        public static string Password
        {
            get => Preferences.Get(nameof(Password), string.Empty);
            set => Preferences.Set(nameof(Password), value);
        }

        /// <summary>Whether the user asked to be remembered.</summary>
        public static bool Rememberme
        {
            get => Preferences.Get(nameof(Rememberme), false);
            set => Preferences.Set(nameof(Rememberme), value);
        }

        /// <summary>The language of the texts (a CultureCountry value); the string table follows it.</summary>
        public static string CurrentLanguage
        {
            get => Preferences.Get(nameof(CurrentLanguage), CultureCountry.English);
            set
            {
                Preferences.Set(nameof(CurrentLanguage), value);
                ApplyLanguage();
            }
        }

        /// <summary>Sets the string table's culture to CurrentLanguage.</summary>
        public static void ApplyLanguage() => AppResources.Culture = new CultureInfo(CurrentLanguage);

        /// <summary>The device's push token, sent with the sign-in.</summary>
        public static string CurrentFirebaseToken
        {
            get => Preferences.Get(nameof(CurrentFirebaseToken), string.Empty);
            set => Preferences.Set(nameof(CurrentFirebaseToken), value);
        }

        /// <summary>Set by a push message that asks for the app to be updated.</summary>
        public static bool IsUpdateApp
        {
            get => Preferences.Get(nameof(IsUpdateApp), false);
            set => Preferences.Set(nameof(IsUpdateApp), value);
        }

        /// <summary>The last push message received: its type, value and title.</summary>
        public static string ReceivedNotificationType
        {
            get => Preferences.Get(nameof(ReceivedNotificationType), string.Empty);
            set => Preferences.Set(nameof(ReceivedNotificationType), value);
        }

        public static string ReceivedNotificationValue
        {
            get => Preferences.Get(nameof(ReceivedNotificationValue), string.Empty);
            set => Preferences.Set(nameof(ReceivedNotificationValue), value);
        }

        public static string ReceivedNotificationTitle
        {
            get => Preferences.Get(nameof(ReceivedNotificationTitle), string.Empty);
            set => Preferences.Set(nameof(ReceivedNotificationTitle), value);
        }

        /// <summary>The company the user works in, when it is not the user's own.</summary>
        public static Company CurrentCompany
        {
            get
            {
                var json = Preferences.Get(nameof(CurrentCompany), null);
                return json == null ? null : JsonConvert.DeserializeObject<Company>(json);
            }
            set => Preferences.Set(nameof(CurrentCompany), value == null ? null : JsonConvert.SerializeObject(value));
        }

        /// <summary>Where maps open before they know a position: the last centre kept, else Hanoi.</summary>
        public static double Latitude
        {
            get => Preferences.Get(nameof(Latitude), 21.0278);
            set => Preferences.Set(nameof(Latitude), value);
        }

        public static double Longitude
        {
            get => Preferences.Get(nameof(Longitude), 105.8342);
            set => Preferences.Set(nameof(Longitude), value);
        }
    
        /// <summary>How the vehicle list is sorted (0/1: by code up/down, 2/3: by status, 4/5: by time, as its sort button steps).</summary>
        public static int SortOrder
        {
            get => Preferences.Get(nameof(SortOrder), 0);
            set => Preferences.Set(nameof(SortOrder), value);
        }

        /// <summary>The theme last chosen (ThemeServices.ChangeTheme).</summary>
        public static Themes.Theme CurrentTheme
        {
            get => (Themes.Theme)Preferences.Get(nameof(CurrentTheme), (int)Themes.Theme.Light);
            set => Preferences.Set(nameof(CurrentTheme), (int)value);
        }

        /// <summary>The default online time (settings page): the route tab shows the last so many hours; 0: the whole day.</summary>
        public static int RouteSettingTime
        {
            get => Preferences.Get(nameof(RouteSettingTime), 0);
            set => Preferences.Set(nameof(RouteSettingTime), value);
        }
    }
}
