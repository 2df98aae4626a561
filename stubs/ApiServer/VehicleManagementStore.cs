// Stand-in of the fleet server: what the vehicle-management screens keep (hidden vehicles and
// their history, forwarding to the transport authority, the users' settings), seeded from
// vehicle-seed.json.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace ApiServer
{
    /// <summary>The vehicle-management data; routes lock it while they read or change it.</summary>
    public class VehicleManagementStore
    {
        /// <summary>The reasons one may give to hide a vehicle.</summary>
        public List<HideReason> HideReasons { get; set; } = new List<HideReason>();

        /// <summary>Every change of a vehicle's hide flags, oldest first.</summary>
        public List<HideHistory> HideHistory { get; set; } = new List<HideHistory>();

        /// <summary>The vehicles whose data is not forwarded to the transport authority; the others are.</summary>
        public List<long> NotForwardedVehicleIds { get; set; } = new List<long>();

        /// <summary>The users' own settings: user id, then name and value.</summary>
        public Dictionary<Guid, Dictionary<string, string>> UserSettings { get; set; } = new Dictionary<Guid, Dictionary<string, string>>();

        /// <summary>The hide flags the store changed, by vehicle id (bit 1: hidden on the map, bit 2: hidden everywhere).</summary>
        public Dictionary<long, int> VehicleFlags { get; set; } = new Dictionary<long, int>();

        /// <summary>The vehicles online of every company.</summary>
        public List<TrackedVehicle> Vehicles { get; set; } = new List<TrackedVehicle>();

        public List<TrackedVehicleGroup> VehicleGroups { get; set; } = new List<TrackedVehicleGroup>();

        /// <summary>The positions the vehicles reported before their last one, oldest first.</summary>
        public List<RouteRoutes.RoutePoint> RouteHistory { get; set; } = new List<RouteRoutes.RoutePoint>();

        /// <summary>Each company's settings of the online screens, by company id.</summary>
        public Dictionary<string, List<CompanySetting>> CompanyConfigurations { get; set; } = new Dictionary<string, List<CompanySetting>>();

        /// <summary>A store holding the seed data, its times counted back from now.</summary>
        public static VehicleManagementStore Load()
        {
            using var stream = typeof(VehicleManagementStore).Assembly.GetManifestResourceStream("ApiServer.vehicle-seed.json");
            var store = JsonSerializer.Deserialize<VehicleManagementStore>(stream, new JsonSerializerOptions(JsonSerializerDefaults.Web));
            foreach (var entry in store.HideHistory)
            {
                entry.CreatedDate = DateTime.Now.AddDays(-entry.DaysAgo);
            }
            foreach (var vehicle in store.Vehicles)
            {
                vehicle.GPSTime = vehicle.VehicleTime = DateTime.Now.AddMinutes(-vehicle.MinutesAgo);
                vehicle.MaturityDate = vehicle.MaturityDaysAgo.HasValue ? DateTime.Today.AddDays(-vehicle.MaturityDaysAgo.Value) : null;
            }
            return store;
        }
    }

    public class HideReason
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }

    public class HideHistory
    {
        public long VehicleId { get; set; }

        public int Flag { get; set; }

        public int Reason { get; set; }

        public string Note { get; set; }

        public string UserName { get; set; }

        public int DaysAgo { get; set; }

        public DateTime CreatedDate { get; set; }
    }
}
