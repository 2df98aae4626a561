/*
 * Each read of either property builds a new dictionary of six status entries keyed by
 * VehicleStatusGroup, with translated names and icon file names made from a prefix. Because the
 * entries are new each time, a caller can write counts into them without changing another caller's
 * items.
 */
using System.Collections.Generic;
using BriviRel.Core.Resources;
using BriviRel.Entities.Enums;
using BriviRel.Entities.ModelViews;

namespace BriviRel.Core.Helpers
{
    /// <summary>The statuses the summary of the vehicles online offers, by status group; fresh items each time, to count into.</summary>
    public class VehicleStatusHelper
    {
        /// <summary>The statuses with the summary's first icons.</summary>
        public Dictionary<VehicleStatusGroup, VehicleStatusViewModel> DictVehicleStatus => Create("ic_status_");

        /// <summary>The same statuses with the new icons (the company's UseNewSummaryIconOnline).</summary>
        public Dictionary<VehicleStatusGroup, VehicleStatusViewModel> DictVehicleStatusNew => Create("ic_status_new_");

        private static Dictionary<VehicleStatusGroup, VehicleStatusViewModel> Create(string iconPrefix)
        {
            // Each label is read from the string table when the dictionary is built, so a change
            // of language shows in the next one. All uses a fixed resource property; the others
            // are looked up by key.
            var names = new Dictionary<VehicleStatusGroup, string>
            {
                { VehicleStatusGroup.All, MobileResource.Common_Label_All },
                { VehicleStatusGroup.Moving, MobileResource.Get("ListVehicle_Label_VehicleNormal2VMS") },
                { VehicleStatusGroup.Stopped, MobileResource.Get("ListVehicle_Label_VehicleStop2VMS") },
                { VehicleStatusGroup.OverSpeed, MobileResource.Get("ListVehicle_Label_VehicleSpeeding2VMS") },
                { VehicleStatusGroup.LostGPS, MobileResource.Get("ListVehicle_Label_VehicleLostGPS2VMS") },
                { VehicleStatusGroup.LostGSM, MobileResource.Get("ListVehicle_Label_VehicleLostGSM2VMS") }
            };
            var statuses = new Dictionary<VehicleStatusGroup, VehicleStatusViewModel>();
            foreach (var name in names)
            {
                // ID is the enum's number, and the icon is the prefix plus the lower-cased member
                // name. For example, Create("ic_status_new_") gives ic_status_new_overspeed.png
                // for OverSpeed. IsEnable starts true on every entry.
                statuses.Add(name.Key, new VehicleStatusViewModel
                {
                    ID = (int)name.Key,
                    Name = name.Value,
                    Icon = iconPrefix + name.Key.ToString().ToLowerInvariant() + ".png",
                    IsEnable = true
                });
            }
            return statuses;
        }
    }
}
