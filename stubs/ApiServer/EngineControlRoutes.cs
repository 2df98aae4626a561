// Stand-in of the fleet server: remote engine control. A command is checked against the sending
// user's password and kept; it is handed to the device unless the device has lost its connection.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>api/enginecontrol/*.</summary>
    public static class EngineControlRoutes
    {
        /// <summary>A device silent for longer than this has lost its connection (as the app's StateVehicleExtension.IsLostGSM).</summary>
        private const int LostGsmMinutes = 30;

        public record SendRequest(int CompanyID, long VehicleID, bool IsEngineOn, Guid UserID, string Password);

        private class Command
        {
            public int CompanyId { get; set; }
            public string VehiclePlate { get; set; }
            public DateTime Time { get; set; }
            public bool IsEngineOn { get; set; }
            public int State { get; set; }
        }

        public static void Map(WebApplication app, FleetStore fleet, VehicleManagementStore vehicles)
        {
            var commands = new List<Command>();

            app.MapPost("/api/enginecontrol/send", (SendRequest request) =>
            {
                bool passwordOk;
                lock (fleet)
                {
                    passwordOk = fleet.Users.Any(x => x.UserId == request.UserID && x.Password == request.Password);
                }
                if (!passwordOk)
                {
                    return new { IsSuccess = false, ErrorMessage = "SendEngineControl_Message_WrongPassword" };
                }
                TrackedVehicle vehicle;
                lock (vehicles)
                {
                    vehicle = vehicles.Vehicles.FirstOrDefault(x => x.VehicleId == request.VehicleID && x.CompanyId == request.CompanyID);
                }
                if (vehicle == null)
                {
                    return new { IsSuccess = false, ErrorMessage = "SendEngineControl_Message_Failed" };
                }
                lock (commands)
                {
                    commands.Add(new Command
                    {
                        CompanyId = request.CompanyID,
                        VehiclePlate = vehicle.VehiclePlate,
                        Time = DateTime.Now,
                        IsEngineOn = request.IsEngineOn,
                        State = (DateTime.Now - vehicle.VehicleTime).TotalMinutes > LostGsmMinutes ? 2 : 1
                    });
                }
                return new { IsSuccess = true, ErrorMessage = (string)null };
            });

            app.MapGet("/api/enginecontrol/list", (int companyId) =>
            {
                lock (commands)
                {
                    var ofCompany = commands.Where(x => x.CompanyId == companyId).OrderByDescending(x => x.Time).ToList();
                    return ofCompany.Select((x, i) => new
                    {
                        OrderNumber = i + 1,
                        VehiclePate = x.VehiclePlate,
                        TimeAction = x.Time,
                        x.IsEngineOn,
                        x.State
                    }).ToList();
                }
            });
        }
    }
}
