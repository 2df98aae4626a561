// Stand-in of the fleet server: the vehicles' alerts (filtered by company, time, type and
// vehicle), reading and handling them, the alert types, and the users' rules for receiving them.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ApiServer
{
    /// <summary>api/alert/*.</summary>
    public static class AlertRoutes
    {
        public record AlertOnlineRequest(int CompanyID, int XNCode, Guid UserID, long VehicleID, int AlertTypeID, DateTime FromDate, DateTime ToDate, int PageIndex, int PageSize);

        public record AlertReadRequest(int CompanyID, Guid UserID, List<long> AlertIDs, bool IsReadAll);

        public record AlertSOSRequest(int CompanyID, Guid UserID, int XnCode, long VehicleID, string VehiclePlate, double Lat, double Lng);

        /// <summary>The alert type of the SOS signals a user sends for a vehicle; no company lists it among the types to filter or set rules by.</summary>
        public const int SOSAlertTypeId = 7;

        public record AlertHandleRequest(long PK_AlertDetailID, int CompanyID, Guid UserID, string ProcessContent);

        public record AlertUserConfigRequest(int Id, int FK_CompanyID, Guid FK_UserID, string AlertTypeIDs, string VehicleIDs, string ReceiveTimes);

        public record DeleteAlertUserConfigRequest(int FK_CompanyID, Guid FK_UserID, int PK_AlertUserConfigID);

        public static void Map(WebApplication app, FleetStore store)
        {
            app.MapPost("/api/alert/online", (AlertOnlineRequest request) =>
            {
                var pageSize = request.PageSize > 0 ? request.PageSize : 20;
                var pageIndex = Math.Max(1, request.PageIndex);
                lock (store)
                {
                    return store.Alerts
                        .Where(x => x.CompanyId == request.CompanyID && x.StartTime >= request.FromDate && x.StartTime <= request.ToDate)
                        .Where(x => request.VehicleID == 0 || x.VehicleId == request.VehicleID)
                        .Where(x => request.AlertTypeID == 0 || x.AlertTypeId == request.AlertTypeID)
                        .OrderByDescending(x => x.StartTime)
                        .Skip((pageIndex - 1) * pageSize)
                        .Take(pageSize)
                        .Select(x => ToDetail(store, x))
                        .ToList();
                }
            });

            app.MapPost("/api/alert/read", (AlertReadRequest request) =>
            {
                lock (store)
                {
                    var alerts = store.Alerts.Where(x => x.CompanyId == request.CompanyID
                        && (request.IsReadAll || (request.AlertIDs ?? new List<long>()).Contains(x.Id))).ToList();
                    alerts.ForEach(x => x.IsRead = true);
                    return request.IsReadAll || alerts.Count > 0;
                }
            });

            // An SOS signal: a new alert of the vehicle, unread, at the point sent, from a user of the company.
            app.MapPost("/api/alert/sos", (AlertSOSRequest request) =>
            {
                lock (store)
                {
                    if (request.VehicleID <= 0 || !store.Users.Any(x => x.UserId == request.UserID && x.CompanyId == request.CompanyID))
                    {
                        return false;
                    }
                    var id = store.Alerts.Count == 0 ? 1 : store.Alerts.Max(x => x.Id) + 1;
                    store.Alerts.Add(new Alert
                    {
                        Id = id,
                        Key = "AL-" + id,
                        CompanyId = request.CompanyID,
                        VehicleId = request.VehicleID,
                        VehiclePlate = request.VehiclePlate,
                        AlertTypeId = SOSAlertTypeId,
                        Content = "Xe " + request.VehiclePlate + " phát tín hiệu SOS",
                        StartTime = DateTime.Now,
                        Lat = request.Lat,
                        Lng = request.Lng
                    });
                    return true;
                }
            });

            app.MapPost("/api/alert/handle", (AlertHandleRequest request) =>
            {
                lock (store)
                {
                    var alert = store.Alerts.FirstOrDefault(x => x.Id == request.PK_AlertDetailID && x.CompanyId == request.CompanyID);
                    if (alert == null || string.IsNullOrWhiteSpace(request.ProcessContent) || !store.Users.Any(x => x.UserId == request.UserID))
                    {
                        return false;
                    }
                    alert.IsProcessed = true;
                    alert.IsRead = true;
                    alert.ProcessContent = request.ProcessContent.Trim();
                    alert.ProcessedBy = request.UserID;
                    alert.ProcessedTime = DateTime.Now;
                    return true;
                }
            });

            app.MapGet("/api/alert/detail", (long alertId, int companyId) =>
            {
                lock (store)
                {
                    var alert = store.Alerts.FirstOrDefault(x => x.Id == alertId && x.CompanyId == companyId);
                    return alert == null ? Results.NotFound() : Results.Json(ToDetail(store, alert));
                }
            });

            app.MapGet("/api/alert/detailfirebase", (int companyId, string alertKey) =>
            {
                lock (store)
                {
                    var alert = store.Alerts.FirstOrDefault(x => x.Key == alertKey && x.CompanyId == companyId);
                    return alert == null ? Results.NotFound() : Results.Json(ToDetail(store, alert));
                }
            });

            app.MapGet("/api/alert/mask", (long alertId, int companyId) =>
            {
                lock (store)
                {
                    var alert = store.Alerts.FirstOrDefault(x => x.Id == alertId && x.CompanyId == companyId && x.Mask != null);
                    if (alert == null)
                    {
                        return Results.NotFound();
                    }
                    var mask = alert.Mask;
                    return Results.Json(new
                    {
                        alert.VehiclePlate,
                        TimeStart = alert.StartTime,
                        CurrentAddress = alert.Lat.HasValue && alert.Lng.HasValue ? store.AddressAt(alert.Lat.Value, alert.Lng.Value) : null,
                        mask.ImageUrl,
                        mask.UseMask,
                        mask.CountUserNotMask,
                        mask.CountUserUseMask,
                        mask.UseDistance,
                        mask.DistanceViolationCount,
                        mask.CountUserPassDistance,
                        mask.UsePersion,
                        mask.CountNotValidPersion,
                        mask.PersonCount,
                        mask.Seat
                    });
                }
            });

            app.MapGet("/api/alert/types", (int companyId) =>
            {
                lock (store)
                {
                    return store.AlertTypes.Where(x => x.CompanyIds.Contains(companyId)).Select(x => new { x.Id, x.Name }).ToList();
                }
            });

            app.MapGet("/api/alert/userconfigs", (Guid userId) =>
            {
                lock (store)
                {
                    return store.AlertUserConfigs.Where(x => x.UserId == userId).Select(x => new
                    {
                        x.Id,
                        FK_UserID = x.UserId,
                        AlertTypeIDs = x.AlertTypeIds,
                        AlertTypeNames = string.Join(", ", Ids(x.AlertTypeIds).Select(id => store.AlertTypes.FirstOrDefault(t => t.Id == id)?.Name).Where(name => name != null)),
                        VehicleIDs = x.VehicleIds,
                        ReceiveTimes = x.ReceiveTimes
                    }).ToList();
                }
            });

            app.MapPost("/api/alert/userconfig/save", (AlertUserConfigRequest request) =>
            {
                lock (store)
                {
                    if (!store.Users.Any(x => x.UserId == request.FK_UserID) || !Ids(request.AlertTypeIDs).Any() || !Ids(request.VehicleIDs).Any())
                    {
                        return Result(false, "INVALID");
                    }
                    var config = request.Id == 0 ? new AlertUserConfig() : store.AlertUserConfigs.FirstOrDefault(x => x.Id == request.Id && x.UserId == request.FK_UserID);
                    if (config == null)
                    {
                        return Result(false, "NOT_FOUND");
                    }
                    if (request.Id == 0)
                    {
                        config.Id = store.AlertUserConfigs.Select(x => x.Id).DefaultIfEmpty().Max() + 1;
                        config.UserId = request.FK_UserID;
                        store.AlertUserConfigs.Add(config);
                    }
                    config.CompanyId = request.FK_CompanyID;
                    config.AlertTypeIds = request.AlertTypeIDs;
                    config.VehicleIds = request.VehicleIDs;
                    config.ReceiveTimes = request.ReceiveTimes ?? string.Empty;
                    return Result(true, request.Id == 0 ? "CREATED" : "UPDATED");
                }
            });

            app.MapPost("/api/alert/userconfig/delete", (DeleteAlertUserConfigRequest request) =>
            {
                lock (store)
                {
                    var removed = store.AlertUserConfigs.RemoveAll(x => x.Id == request.PK_AlertUserConfigID && x.UserId == request.FK_UserID);
                    return new { Data = removed > 0 };
                }
            });
        }

        private static object Result(bool isSuccess, string message) => new { Data = new { IsSuccess = isSuccess, Message = message } };

        private static IEnumerable<long> Ids(string ids)
        {
            return (ids ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(x => long.TryParse(x, out var id) ? id : -1).Where(x => x >= 0);
        }

        internal static object ToDetail(FleetStore store, Alert alert)
        {
            var type = store.AlertTypes.FirstOrDefault(x => x.Id == alert.AlertTypeId);
            return new
            {
                PK_AlertDetailID = alert.Id,
                FK_VehicleID = alert.VehicleId,
                alert.VehiclePlate,
                FK_AlertTypeID = alert.AlertTypeId,
                AlertName = type?.Name,
                type?.IconMobile,
                alert.StartTime,
                alert.Content,
                alert.ImageUrls,
                StartLatitude = alert.Lat,
                StartLongitude = alert.Lng,
                alert.IsRead,
                alert.IsProcessed,
                alert.ProcessContent,
                IsMaskAlert = alert.Mask != null
            };
        }
    }
}
