using BriviRel.Entities;

namespace BriviRel.Core.Helpers
{
    /// <summary>The signed-in user's own settings of the app.</summary>
    public static class MobileUserSettingHelper
    {
        /// <summary>Whether the map groups nearby vehicles (the OnlinePage tab) or shows each (OnlinePageNoCluster).</summary>
        public static bool EnableShowCluster { get; set; }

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
            }
        }
    }
}
