// Stand-in of the fleet server: the vehicles online, their groups, the companies' settings of the
// online screens, and the hub that sends each change of a vehicle to the apps following its company.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;

namespace ApiServer
{
    /// <summary>api/vehicleonline/*, api/camera/packages, and the hub hubs/vehicleonline.</summary>
    public static class VehicleOnlineRoutes
    {
        public record VehicleOnlineRequest(Guid UserID, int CompanyID, int AppID);

        public record PackageRequest(List<string> LstPlate, int XNCode, int SystemType, List<long> LstVehicleID);

        /// <summary>What a device reports: where the vehicle is and how it goes.</summary>
        public record PositionReport(long VehicleId, double Lat, double Lng, int Velocity, int State);

        public static void AddServices(WebApplicationBuilder builder)
        {
            builder.Services.AddSignalR();
        }

        public static void Map(WebApplication app, VehicleManagementStore store)
        {
            app.MapHub<VehicleOnlineHub>("/hubs/vehicleonline");

            app.MapPost("/api/vehicleonline/list", (VehicleOnlineRequest request) =>
            {
                lock (store)
                {
                    return store.Vehicles.Where(x => x.CompanyId == request.CompanyID).Select(x => WithFlags(store, x)).ToList();
                }
            });

            app.MapGet("/api/vehicleonline/groups", (Guid userId, int companyId) =>
            {
                lock (store)
                {
                    return store.VehicleGroups.Where(x => x.CompanyId == companyId).ToList();
                }
            });

            app.MapGet("/api/vehicleonline/companyconfiguration", (int companyId) =>
            {
                lock (store)
                {
                    return store.CompanyConfigurations.TryGetValue(companyId.ToString(), out var configurations) ? configurations : new List<CompanySetting>();
                }
            });

            // The camera server's packages: one for each asked vehicle (by id or plate) with a camera, under its plate ending "_C".
            app.MapPost("/api/camera/packages", (PackageRequest request) =>
            {
                lock (store)
                {
                    var data = store.Vehicles.Where(x => x.IsVideoCam && (request.LstVehicleID?.Contains(x.VehicleId) == true || request.LstPlate?.Contains(x.VehiclePlate) == true))
                        .Select(x => new { x.Imei, VehiclePlate = x.VehiclePlate + "_C", request.XNCode, ServerServiceInfoEnt = new { IncludeQcvn31 = true } })
                        .ToList();
                    return new { Data = data };
                }
            });

            // A device's report: the vehicle moves in the store, and the apps following its company get the change.
            app.MapPost("/api/vehicleonline/position", async (PositionReport report, IHubContext<VehicleOnlineHub> hub) =>
            {
                TrackedVehicle vehicle;
                lock (store)
                {
                    vehicle = store.Vehicles.FirstOrDefault(x => x.VehicleId == report.VehicleId);
                    if (vehicle == null)
                    {
                        return Results.NotFound();
                    }
                    if (report.Velocity > 0 || vehicle.Velocity > 0)
                    {
                        vehicle.TotalKm += Distance(vehicle.Lat, vehicle.Lng, report.Lat, report.Lng);
                    }
                    store.RouteHistory.Add(new RouteRoutes.RoutePoint { VehicleId = vehicle.VehicleId, Time = vehicle.VehicleTime, Lat = vehicle.Lat, Lng = vehicle.Lng, Velocity = vehicle.Velocity });
                    vehicle.StopTime = report.Velocity > 0 ? 0 : vehicle.StopTime + (int)(DateTime.Now - vehicle.VehicleTime).TotalSeconds;
                    vehicle.Lat = report.Lat;
                    vehicle.Lng = report.Lng;
                    vehicle.Velocity = report.Velocity;
                    vehicle.State = report.State;
                    vehicle.GPSTime = vehicle.VehicleTime = DateTime.Now;
                    vehicle = WithFlags(store, vehicle);
                }
                await hub.Clients.Group(VehicleOnlineHub.GroupOf(vehicle.CompanyId)).SendAsync("ReceiveSendCar", vehicle);
                return Results.Ok(vehicle);
            });
        }

        private static TrackedVehicle WithFlags(VehicleManagementStore store, TrackedVehicle vehicle)
        {
            var copy = (TrackedVehicle)vehicle.MemberwiseCopy();
            copy.Flags = store.VehicleFlags.TryGetValue(vehicle.VehicleId, out var flags) ? flags : vehicle.Flags;
            return copy;
        }

        /// <summary>Kilometres between two points (haversine).</summary>
        private static double Distance(double lat1, double lng1, double lat2, double lng2)
        {
            double Rad(double x) => x * Math.PI / 180;
            var a = Math.Pow(Math.Sin(Rad(lat2 - lat1) / 2), 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(Rad(lng2 - lng1) / 2), 2);
            return 6371 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }
    }

    /// <summary>The hub the apps connect to; each follows one company's vehicles at a time.</summary>
    public class VehicleOnlineHub : Hub
    {
        public static string GroupOf(int companyId) => "company-" + companyId;

        public Task JoinCompany(int companyId) => Groups.AddToGroupAsync(Context.ConnectionId, GroupOf(companyId));

        public Task LeaveCompany(int companyId) => Groups.RemoveFromGroupAsync(Context.ConnectionId, GroupOf(companyId));
    }

    /// <summary>A vehicle online as the server keeps and sends it.</summary>
    public class TrackedVehicle
    {
        public long VehicleId { get; set; }

        public int CompanyId { get; set; }

        public string VehiclePlate { get; set; }

        public string PrivateCode { get; set; }

        public string Imei { get; set; }

        public string GroupIDs { get; set; }

        public double Lat { get; set; }

        public double Lng { get; set; }

        public int Velocity { get; set; }

        public int State { get; set; }

        public int StopTime { get; set; }

        public int MessageId { get; set; }

        public int IconCode { get; set; }

        public double TotalKm { get; set; }

        public int Flags { get; set; }

        public bool IsEnableAcc { get; set; }

        public bool IsDuplicateIMEI { get; set; }

        public bool IsVideoCam { get; set; }

        public DateTime GPSTime { get; set; }

        public DateTime VehicleTime { get; set; }

        public DateTime? MaturityDate { get; set; }

        /// <summary>Seed only: the vehicle's last report was this many minutes before the server's start.</summary>
        public int MinutesAgo { get; set; }

        /// <summary>Seed only: the service contract ran out this many days before the server's start.</summary>
        public int? MaturityDaysAgo { get; set; }

        public object MemberwiseCopy() => MemberwiseClone();
    }

    public class TrackedVehicleGroup
    {
        public int CompanyId { get; set; }

        public int PK_VehicleGroupID { get; set; }

        public int ParentVehicleGroupID { get; set; }

        public string Name { get; set; }

        public List<Guid> ListUserAssigned { get; set; } = new List<Guid>();
    }

    public class CompanySetting
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
