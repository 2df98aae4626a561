using BriviRel.Core.Resources;
using BriviRel.Entities;

namespace BriviRel.Core.Extensions
{
    /// <summary>A vehicle's hide flags as the hidden-vehicles screens show and change them.</summary>
    public static class VehicleHiddenFlagsExtension
    {
        /// <summary>How the flags hide the vehicle: from every screen, from monitoring, or not at all.</summary>
        public static string GetHiddenFlagsName(this int flags)
        {
            if (flags.IsHiddenAllFeature())
            {
                return MobileResource.HideVehicle_Label_HideAllFeature;
            }
            return flags.IsHiddenOnlinePage() ? MobileResource.HideVehicle_Label_HideOnline : MobileResource.HideVehicle_Label_Show;
        }

        public static void SetHiddenAllFeature(this VehicleOnline vehicle, bool hidden)
        {
            vehicle.Flags = hidden ? vehicle.Flags | StateVehicleExtension.HiddenAllFeatureFlag : vehicle.Flags & ~StateVehicleExtension.HiddenAllFeatureFlag;
        }

        public static void SetHiddenOnlinePage(this VehicleOnline vehicle, bool hidden)
        {
            vehicle.Flags = hidden ? vehicle.Flags | StateVehicleExtension.HiddenOnlinePageFlag : vehicle.Flags & ~StateVehicleExtension.HiddenOnlinePageFlag;
        }
    }
}
