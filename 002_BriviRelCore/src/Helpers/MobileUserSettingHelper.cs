using BriviRel.Entities;

namespace BriviRel.Core.Helpers
{
    /// <summary>The signed-in user's own settings of the app.</summary>
    public static class MobileUserSettingHelper
    {
        /// <summary>Whether the map groups nearby vehicles (the OnlinePage tab) or shows each (OnlinePageNoCluster).</summary>
        public static bool EnableShowCluster { get; set; }

        /// <summary>Where the map last came to rest (its centre), where it opens again; Hanoi at first.</summary>
        public static double LatCurrentScreenMap { get; set; } = 21.0278;

        public static double LngCurrentScreenMap { get; set; } = 105.8342;

        /// <summary>The zoom the map last came to rest at.</summary>
        public static double Mapzoom { get; set; } = 10;

        /// <summary>No notices of fees due for the vehicles the user hid (MobileUserConfigurationNames.DisableFeeBAPNotifyForHiddenVehicles).</summary>
        public static bool DisableFeeBAPNotifyForHiddenVehicles { get; set; }

        /// <summary>Keeps a setting's new value, as the server was told it.</summary>
        public static void Set(MobileUserConfigurationNames name, bool value)
        {
            switch (name)
            {
                case MobileUserConfigurationNames.DisableFeeBAPNotifyForHiddenVehicles:
                    DisableFeeBAPNotifyForHiddenVehicles = value;
                    break;
                case MobileUserConfigurationNames.EnableShowCluster:
                    EnableShowCluster = value;
                    break;
            }
        }
    }
}
