// Stand-in of the fleet server: vehicles' maintenance. It keeps the companies' service items, each
// vehicle's items (last visit, norms, next due date) and the visits, computes what is due from the
// vehicle's km and engine hours, and keeps the visits and changes posted.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>The maintenance data, loaded from maintenance-seed.json.</summary>
    public class MaintenanceStore
    {
        public List<ServiceType> ServiceTypes { get; set; } = new List<ServiceType>();

        public List<VehicleCounters> Vehicles { get; set; } = new List<VehicleCounters>();

        public List<Item> Items { get; set; } = new List<Item>();

        public List<Item> Visits { get; set; } = new List<Item>();

        public class ServiceType
        {
            public Guid ServiceId { get; set; }
            public int CompanyId { get; set; }
            public Dictionary<string, string> Names { get; set; } = new Dictionary<string, string>();
            public int NormKm { get; set; }
            public int NormHour { get; set; }
            public double DayFactor { get; set; }
            public int KmOfAlertBefore { get; set; }
            public int HourOfAlertBefore { get; set; }
            public decimal Amount { get; set; }

            public string Name(int languageId) => Names.TryGetValue(languageId == 2 ? "en" : "vi", out var name) ? name : Names.Values.FirstOrDefault();
        }

        /// <summary>A vehicle's odometer before its tracked km, and its engine hours.</summary>
        public class VehicleCounters
        {
            public long VehicleId { get; set; }
            public string Brand { get; set; }
            public double OdometerKm { get; set; }
            public double EngineHours { get; set; }
        }

        /// <summary>An item of a vehicle (or a visit of it): the counters at the visit, its norms and next due date.</summary>
        public class Item
        {
            public long VehicleId { get; set; }
            public Guid ServiceId { get; set; }
            public int DaysAgo { get; set; }
            public int NextInDays { get; set; }
            public double KmSince { get; set; }
            public double HoursSince { get; set; }
            public int NormKm { get; set; }
            public int NormHour { get; set; }
            public int KmOfAlertBefore { get; set; }
            public int HourOfAlertBefore { get; set; }
            public decimal Amount { get; set; }
            public DateTime MaintainDate { get; set; }
            public DateTime NextMaintainDate { get; set; }
            public double AccumulationKm { get; set; }
            public double AccumulationMachineOn { get; set; }
        }

        public static MaintenanceStore Load(VehicleManagementStore vehicles)
        {
            using var stream = typeof(MaintenanceStore).Assembly.GetManifestResourceStream("ApiServer.maintenance-seed.json");
            var store = JsonSerializer.Deserialize<MaintenanceStore>(stream, new JsonSerializerOptions(JsonSerializerDefaults.Web));
            foreach (var item in store.Items.Concat(store.Visits))
            {
                item.MaintainDate = DateTime.Today.AddDays(-item.DaysAgo);
                item.NextMaintainDate = DateTime.Today.AddDays(item.NextInDays);
                var (km, hours) = store.Counters(vehicles, item.VehicleId);
                item.AccumulationKm = km - item.KmSince;
                item.AccumulationMachineOn = hours - item.HoursSince;
            }
            return store;
        }

        /// <summary>The vehicle's km (odometer and tracked km) and engine hours now.</summary>
        public (double Km, double Hours) Counters(VehicleManagementStore vehicles, long vehicleId)
        {
            var counters = Vehicles.FirstOrDefault(x => x.VehicleId == vehicleId);
            var tracked = vehicles.Vehicles.FirstOrDefault(x => x.VehicleId == vehicleId);
            return ((counters?.OdometerKm ?? 0) + (tracked?.TotalKm ?? 0), counters?.EngineHours ?? 0);
        }
    }

    /// <summary>api/maintenance/*.</summary>
    public static class MaintenanceRoutes
    {
        // MaintenanceStatusTypes of the app.
        private const int NotDueYet = 1, AlmostMaturity = 2, Overdue = 3;

        /// <summary>Days before the next due date from which an item is due soon.</summary>
        private const int AlertDays = 15;

        public record VehicleRequest(int[] VehicleGroupID, int CompanyID, long VehicleID, Guid ServiceID, int LanguageID, int MaintenanceStatus);

        public record VehicleDetailRequest(int CompanyID, long VehicleID, Guid ServiceID, int LanguageID, int MaintenanceStatus);

        public record DefaultRequest(long VehicleID, List<Guid> ServiceID, int CompanyID, int LanguageID);

        public record Config(Guid FK_ServiceID, DateTime NextMaintainDate, decimal Amount, int NormHour, int NormKm, int KmOfAlertBefore, int HourOfAlertBefore);

        public record CreateUpdateRequest(long FK_VehicleID, int FK_CompanyID, DateTime MaintainDate, double AccumulationKm, double AccumulationMachineOn, Guid UserID, List<Config> ListVehicleMaintainConfig);

        public record DeleteRequest(Guid ServiceID, long VehicleID);

        public record HistoryRequest(int LanguageID, Guid ServiceID, DateTime FromDate, DateTime ToDate, int CompanyID, string VehicleIDs, int PageIndex, int PageSize);

        public static void Map(WebApplication app, VehicleManagementStore vehicles, MaintenanceStore store)
        {
            (double KmRemain, double HourRemain, int Status) Compute(MaintenanceStore.Item item)
            {
                var (km, hours) = store.Counters(vehicles, item.VehicleId);
                var kmRemain = item.NormKm - (km - item.AccumulationKm);
                var hourRemain = item.NormHour - (hours - item.AccumulationMachineOn);
                var status = kmRemain <= 0 || hourRemain <= 0 || item.NextMaintainDate < DateTime.Today ? Overdue
                    : kmRemain <= item.KmOfAlertBefore || hourRemain <= item.HourOfAlertBefore || item.NextMaintainDate <= DateTime.Today.AddDays(AlertDays) ? AlmostMaturity
                    : NotDueYet;
                return (Math.Round(kmRemain, 1), Math.Round(hourRemain, 1), status);
            }

            string Name(Guid serviceId, int languageId) => store.ServiceTypes.FirstOrDefault(x => x.ServiceId == serviceId)?.Name(languageId);

            List<TrackedVehicle> CompanyVehicles(int companyId) => vehicles.Vehicles.Where(x => x.CompanyId == companyId).ToList();

            app.MapGet("/api/maintenance/servicetypes", (int companyId, int languageId, long vehicleId) =>
            {
                lock (store)
                {
                    return store.ServiceTypes.Where(x => x.CompanyId == companyId).Select(x =>
                    {
                        var item = store.Items.FirstOrDefault(i => i.VehicleId == vehicleId && i.ServiceId == x.ServiceId);
                        return new { ServiceID = x.ServiceId, ServiceName = x.Name(languageId), MaintenanceStatus = item == null ? 0 : Compute(item).Status };
                    }).ToList();
                }
            });

            app.MapPost("/api/maintenance/vehicles", (VehicleRequest request) =>
            {
                lock (store)
                {
                    var groups = request.VehicleGroupID ?? Array.Empty<int>();
                    return CompanyVehicles(request.CompanyID)
                        .Where(v => request.VehicleID == 0 || v.VehicleId == request.VehicleID)
                        .Where(v => groups.Length == 0 || (v.GroupIDs ?? "").Split(',').Any(g => int.TryParse(g, out var id) && groups.Contains(id)))
                        .Select(v =>
                        {
                            var statuses = store.Items.Where(i => i.VehicleId == v.VehicleId && (request.ServiceID == Guid.Empty || i.ServiceId == request.ServiceID)).Select(i => Compute(i).Status).ToList();
                            var (km, hours) = store.Counters(vehicles, v.VehicleId);
                            return new
                            {
                                VehicleID = v.VehicleId,
                                v.PrivateCode,
                                AccumulatedKm = km,
                                AccumulatedMachineOn = hours,
                                CategoryOverdueCount = statuses.Count(s => s == Overdue),
                                CategoryDueSoonCount = statuses.Count(s => s == AlmostMaturity),
                                CategoryUndueCount = statuses.Count(s => s == NotDueYet),
                                MaintenanceStatus = statuses.DefaultIfEmpty(0).Max()
                            };
                        })
                        .Where(x => x.MaintenanceStatus != 0 && (request.MaintenanceStatus == 0 || x.MaintenanceStatus == request.MaintenanceStatus))
                        .ToList();
                }
            });

            app.MapPost("/api/maintenance/vehicledetail", (VehicleDetailRequest request) =>
            {
                lock (store)
                {
                    var (km, hours) = store.Counters(vehicles, request.VehicleID);
                    var items = store.Items.Where(i => i.VehicleId == request.VehicleID && (request.ServiceID == Guid.Empty || i.ServiceId == request.ServiceID))
                        .Select(i => (Item: i, Computed: Compute(i)))
                        .Where(x => request.MaintenanceStatus == 0 || x.Computed.Status == request.MaintenanceStatus)
                        .Select(x => new
                        {
                            FK_ServiceID = x.Item.ServiceId,
                            ServiceName = Name(x.Item.ServiceId, request.LanguageID),
                            MaintenanceStatus = x.Computed.Status,
                            x.Item.MaintainDate,
                            x.Item.NextMaintainDate,
                            x.Item.NormKm,
                            AccumulationKm = Math.Round(km - x.Item.AccumulationKm, 1),
                            x.Computed.KmRemain,
                            x.Item.NormHour,
                            AccumulationMachineOn = Math.Round(hours - x.Item.AccumulationMachineOn, 1),
                            x.Computed.HourRemain
                        })
                        .OrderByDescending(x => x.MaintenanceStatus).ToList();
                    return new
                    {
                        VehicleBrand = store.Vehicles.FirstOrDefault(x => x.VehicleId == request.VehicleID)?.Brand,
                        TotalKms = km,
                        TotalMachineOn = hours,
                        ListMaintenanceDetail = items
                    };
                }
            });

            app.MapGet("/api/maintenance/detail", (Guid serviceId, long vehicleId, int languageId) =>
            {
                lock (store)
                {
                    var item = store.Items.FirstOrDefault(i => i.VehicleId == vehicleId && i.ServiceId == serviceId);
                    return item == null ? null : new
                    {
                        ServiceName = Name(serviceId, languageId),
                        item.MaintainDate,
                        item.NextMaintainDate,
                        item.Amount,
                        item.NormKm,
                        item.NormHour,
                        item.KmOfAlertBefore,
                        item.HourOfAlertBefore,
                        item.AccumulationKm,
                        item.AccumulationMachineOn
                    };
                }
            });

            app.MapGet("/api/maintenance/accumulation", (int companyId, long vehicleId, DateTime date) =>
            {
                // The counters the vehicle has now: the server keeps no past values of them.
                lock (store)
                {
                    var (km, hours) = store.Counters(vehicles, vehicleId);
                    return new { AccumulationKm = km, AccumulationMachineOn = hours };
                }
            });

            app.MapPost("/api/maintenance/defaults", (DefaultRequest request) =>
            {
                lock (store)
                {
                    return (request.ServiceID ?? new List<Guid>())
                        .Select(id => store.ServiceTypes.FirstOrDefault(x => x.ServiceId == id && x.CompanyId == request.CompanyID))
                        .Where(x => x != null)
                        .Select(x =>
                        {
                            var item = store.Items.FirstOrDefault(i => i.VehicleId == request.VehicleID && i.ServiceId == x.ServiceId);
                            return new
                            {
                                ServiceID = x.ServiceId,
                                ServiceName = x.Name(request.LanguageID),
                                x.DayFactor,
                                NormKm = item?.NormKm ?? x.NormKm,
                                NormHour = item?.NormHour ?? x.NormHour,
                                KmOfAlertBefore = item?.KmOfAlertBefore ?? x.KmOfAlertBefore,
                                HourOfAlertBefore = item?.HourOfAlertBefore ?? x.HourOfAlertBefore,
                                Amount = item?.Amount ?? x.Amount
                            };
                        }).ToList();
                }
            });

            app.MapPost("/api/maintenance/create", (CreateUpdateRequest request) =>
            {
                lock (store)
                {
                    var configs = request.ListVehicleMaintainConfig ?? new List<Config>();
                    if (configs.Count == 0 || !vehicles.Vehicles.Any(v => v.VehicleId == request.FK_VehicleID && v.CompanyId == request.FK_CompanyID))
                    {
                        return new { IsSuccess = false, ErrorMessage = "Maintenance_Message_CreateFailed", CurrentRowDate = (DateTime?)null };
                    }
                    // A visit earlier than one already recorded for one of its items is refused with that visit's date.
                    var later = store.Items.Where(i => i.VehicleId == request.FK_VehicleID && configs.Any(c => c.FK_ServiceID == i.ServiceId) && i.MaintainDate.Date > request.MaintainDate.Date)
                        .OrderByDescending(i => i.MaintainDate).FirstOrDefault();
                    if (later != null)
                    {
                        return new { IsSuccess = false, ErrorMessage = "Maintenance_Message_LaterVisitExists", CurrentRowDate = (DateTime?)later.MaintainDate };
                    }
                    foreach (var config in configs)
                    {
                        store.Items.RemoveAll(i => i.VehicleId == request.FK_VehicleID && i.ServiceId == config.FK_ServiceID);
                        var item = ToItem(request, config);
                        store.Items.Add(item);
                        store.Visits.Add(ToItem(request, config));
                    }
                    return new { IsSuccess = true, ErrorMessage = (string)null, CurrentRowDate = (DateTime?)null };
                }
            });

            app.MapPost("/api/maintenance/update", (CreateUpdateRequest request) =>
            {
                lock (store)
                {
                    var config = request.ListVehicleMaintainConfig?.FirstOrDefault();
                    var index = config == null ? -1 : store.Items.FindIndex(i => i.VehicleId == request.FK_VehicleID && i.ServiceId == config.FK_ServiceID);
                    if (index < 0)
                    {
                        return false;
                    }
                    store.Items[index] = ToItem(request, config);
                    return true;
                }
            });

            app.MapPost("/api/maintenance/delete", (DeleteRequest request) =>
            {
                lock (store)
                {
                    return store.Items.RemoveAll(i => i.VehicleId == request.VehicleID && i.ServiceId == request.ServiceID) > 0;
                }
            });

            app.MapPost("/api/maintenance/history", (HistoryRequest request) =>
            {
                lock (store)
                {
                    var ids = (request.VehicleIDs ?? "").Split(',').Select(x => long.TryParse(x, out var id) ? id : 0).ToList();
                    var pageSize = request.PageSize > 0 ? request.PageSize : int.MaxValue;
                    return store.Visits
                        .Where(v => ids.Contains(v.VehicleId) && (request.ServiceID == Guid.Empty || v.ServiceId == request.ServiceID))
                        .Where(v => v.MaintainDate.Date >= request.FromDate.Date && v.MaintainDate.Date <= request.ToDate.Date)
                        .OrderByDescending(v => v.MaintainDate)
                        .Skip(Math.Max(request.PageIndex - 1, 0) * (request.PageSize > 0 ? request.PageSize : 0)).Take(pageSize)
                        .Select(v => new
                        {
                            ServiceName = Name(v.ServiceId, request.LanguageID),
                            v.MaintainDate,
                            v.AccumulationKm,
                            v.AccumulationMachineOn,
                            v.NormKm,
                            v.NormHour
                        }).ToList();
                }
            });
        }

        private static MaintenanceStore.Item ToItem(CreateUpdateRequest request, Config config) => new MaintenanceStore.Item
        {
            VehicleId = request.FK_VehicleID,
            ServiceId = config.FK_ServiceID,
            MaintainDate = request.MaintainDate,
            NextMaintainDate = config.NextMaintainDate,
            AccumulationKm = request.AccumulationKm,
            AccumulationMachineOn = request.AccumulationMachineOn,
            NormKm = config.NormKm,
            NormHour = config.NormHour,
            KmOfAlertBefore = config.KmOfAlertBefore,
            HourOfAlertBefore = config.HourOfAlertBefore,
            Amount = config.Amount
        };
    }
}
