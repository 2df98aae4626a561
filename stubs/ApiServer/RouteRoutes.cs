// Stand-in of the fleet server: a vehicle's route, from the positions it reported before its last
// one (seeded from route-seed.json, then kept from the devices' reports) and its position among the
// vehicles online.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>api/route/history.</summary>
    public static class RouteRoutes
    {
        /// <summary>A reported position; the seed gives its time as minutes before the server's start.</summary>
        public class RoutePoint
        {
            public long VehicleId { get; set; }

            public int MinutesAgo { get; set; }

            public DateTime Time { get; set; }

            public double Lat { get; set; }

            public double Lng { get; set; }

            public int Velocity { get; set; }
        }

        private class RouteSeed
        {
            public List<RoutePoint> Points { get; set; } = new List<RoutePoint>();
        }

        /// <summary>The seeded points, their times counted back from now.</summary>
        public static List<RoutePoint> Load()
        {
            using var stream = typeof(RouteRoutes).Assembly.GetManifestResourceStream("ApiServer.route-seed.json");
            var seed = JsonSerializer.Deserialize<RouteSeed>(stream, new JsonSerializerOptions(JsonSerializerDefaults.Web));
            seed.Points.ForEach(x => x.Time = DateTime.Now.AddMinutes(-x.MinutesAgo));
            return seed.Points;
        }

        public static void Map(WebApplication app, VehicleManagementStore store, List<RoutePoint> history)
        {
            store.RouteHistory.AddRange(history);
            // The company's vehicle's points from fromDate to toDate, oldest first; none for another company's vehicle.
            app.MapGet("/api/route/history", (int companyId, long vehicleId, DateTime fromDate, DateTime toDate) =>
            {
                lock (store)
                {
                    var vehicle = store.Vehicles.FirstOrDefault(x => x.VehicleId == vehicleId && x.CompanyId == companyId);
                    if (vehicle == null)
                    {
                        return new List<RoutePoint>();
                    }
                    var last = new RoutePoint { VehicleId = vehicleId, Time = vehicle.VehicleTime, Lat = vehicle.Lat, Lng = vehicle.Lng, Velocity = vehicle.Velocity };
                    return store.RouteHistory.Where(x => x.VehicleId == vehicleId && x.Time < last.Time)
                        .Append(last)
                        .Where(x => x.Time >= fromDate && x.Time <= toDate)
                        .OrderBy(x => x.Time)
                        .ToList();
                }
            });
        }
    }
}
