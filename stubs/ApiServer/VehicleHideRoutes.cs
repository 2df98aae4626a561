// Stand-in of the fleet server: hiding vehicles (with their history), their forwarding to the
// transport authority, and the users' own settings.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>api/vehiclehide/*, api/vehicletransporttype/bgtforwardstatus, api/user/settings.</summary>
    public static class VehicleHideRoutes
    {
        public record UpdateVehicleFlagRequest(int Pk_VehicleID, bool IsHiddenOnline, bool IsHiddenAll, bool IsBGTForward);

        public record SendVehicleHideRequest(int CompanyID, string Note, int Reason, Guid UpdatedByUser, List<UpdateVehicleFlagRequest> VehicleFlagRequest);

        public record VehicleIdsRequest(List<long> VehicleIDs);

        public record MobileUserSetting(string Name, string Value, string Description);

        public record UserSettingsRequest(Guid UserID, List<MobileUserSetting> ListUserSettings, Guid ExecutedByUser);

        public static void Map(WebApplication app, FleetStore fleet, VehicleManagementStore store)
        {
            app.MapGet("/api/vehiclehide/errortypes", () =>
            {
                lock (store)
                {
                    return store.HideReasons.Select(x => new { x.Id, x.Name }).ToList();
                }
            });

            app.MapPost("/api/vehiclehide/send", (SendVehicleHideRequest request) =>
            {
                string userName;
                lock (fleet)
                {
                    userName = fleet.Users.FirstOrDefault(x => x.UserId == request.UpdatedByUser)?.UserName;
                }
                if (userName == null || request.VehicleFlagRequest == null || request.VehicleFlagRequest.Count == 0)
                {
                    return false;
                }
                lock (store)
                {
                    foreach (var vehicle in request.VehicleFlagRequest)
                    {
                        var flags = (vehicle.IsHiddenOnline ? 1 : 0) | (vehicle.IsHiddenAll ? 2 : 0);
                        store.VehicleFlags[vehicle.Pk_VehicleID] = flags;
                        store.NotForwardedVehicleIds.Remove(vehicle.Pk_VehicleID);
                        if (!vehicle.IsBGTForward)
                        {
                            store.NotForwardedVehicleIds.Add(vehicle.Pk_VehicleID);
                        }
                        store.HideHistory.Add(new HideHistory
                        {
                            VehicleId = vehicle.Pk_VehicleID,
                            Flag = flags,
                            Reason = request.Reason,
                            Note = request.Note,
                            UserName = userName,
                            CreatedDate = DateTime.Now
                        });
                    }
                    return true;
                }
            });

            app.MapPost("/api/vehiclehide/history", (VehicleIdsRequest request) =>
            {
                lock (store)
                {
                    return store.HideHistory
                        .Where(x => request.VehicleIDs?.Contains(x.VehicleId) == true)
                        .Select(x => new
                        {
                            VehicleID = x.VehicleId,
                            x.CreatedDate,
                            x.UserName,
                            x.Flag,
                            x.Reason,
                            ErrorName = store.HideReasons.FirstOrDefault(r => r.Id == x.Reason)?.Name,
                            x.Note
                        })
                        .ToList();
                }
            });

            app.MapPost("/api/vehicletransporttype/bgtforwardstatus", (VehicleIdsRequest request) =>
            {
                lock (store)
                {
                    return (request.VehicleIDs ?? new List<long>())
                        .Select(id => new { VehicleID = id, IsBGTForward = !store.NotForwardedVehicleIds.Contains(id) })
                        .ToList();
                }
            });

            app.MapPost("/api/user/settings", (UserSettingsRequest request) =>
            {
                lock (fleet)
                {
                    if (!fleet.Users.Any(x => x.UserId == request.UserID))
                    {
                        return false;
                    }
                }
                lock (store)
                {
                    if (!store.UserSettings.TryGetValue(request.UserID, out var settings))
                    {
                        settings = store.UserSettings[request.UserID] = new Dictionary<string, string>();
                    }
                    foreach (var setting in request.ListUserSettings ?? new List<MobileUserSetting>())
                    {
                        settings[setting.Name] = setting.Value;
                    }
                    return true;
                }
            });
        }
    }
}
