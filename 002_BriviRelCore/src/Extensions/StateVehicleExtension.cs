namespace BriviRel.Core.Extensions
{
    /// <summary>What a vehicle's flags hide.</summary>
    public static class StateVehicleExtension
    {
        /// <summary>Flags bit: the vehicle is hidden on the map.</summary>
        public const int HiddenOnlinePageFlag = 1;

        /// <summary>Flags bit: the vehicle is hidden from every screen.</summary>
        public const int HiddenAllFeatureFlag = 2;

        public static bool IsHiddenOnlinePage(this int flags) => (flags & HiddenOnlinePageFlag) != 0;

        public static bool IsHiddenAllFeature(this int flags) => (flags & HiddenAllFeatureFlag) != 0;
    }
}
