using BriviRel.Core.Extensions;
using BriviRel.Entities;

namespace BriviRel.Core.Helpers
{
    /// <summary>The images the app shows for a vehicle.</summary>
    public static class IconCodeHelper
    {
        /// <summary>The marker of the vehicle: its kind (IconCode) in the colour of its status, e.g. ic_marker_1_moving.png.</summary>
        public static string GetMarkerResource(VehicleOnline vehicle)
        {
            return $"ic_marker_{vehicle.IconCode}_{vehicle.GetStatusGroup().ToString().ToLowerInvariant()}.png";
        }
    }
}
