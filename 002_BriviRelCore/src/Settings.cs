using BriviRel.Entities;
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

        /// <summary>The language of the texts (a CultureCountry value).</summary>
        public static string CurrentLanguage
        {
            get => Preferences.Get(nameof(CurrentLanguage), CultureCountry.English);
            set => Preferences.Set(nameof(CurrentLanguage), value);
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
    }
}
