// Stand-in of the fleet server: the transport screens' routes (contracts, drivers and their card
// swipes, transport orders, delivery photos, forwarding types), answered from TransportStore.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>api/contract/*, api/driver/*, api/swipecard/*, api/vehicletransporttype/* (the forwarding's types; the forwarding status itself is VehicleManagementStore's).</summary>
    public static class TransportRoutes
    {
        public record ContractRequest(DateTime FromDate, DateTime ToDate, List<long> VehicleIDs);

        public record ContractDetailRequest(Guid PK_ContractDetailID, int LanguageId);

        public record SwipeCardRequest(int CompanyID, int XNCode, long VehicleID, string VehiclePlate, int? DriverID, string DriverLicense, string DriverName, Guid UserID);

        public record DeleteDriverRequest(int CompanyId, int DriverId);

        public record HistorySwipeCardRequest(DateTime DayStart, DateTime DayEnd, Guid UserID);

        /// <summary>The answers to a card swipe (the app's ReturnCodeDriverCard).</summary>
        private const int SwipeSuccess = 1, SwipeInputInvalid = 4;

        public record BgtTransportTypeRequest(DateTime BGTForwardAllowedDate, string VehicleIDs, bool IsBGTForward, double Payload, int Seat, int PK_ProvinceID, int PK_TransportTypeID, Guid UserID, int CompanyID);

        public static void Map(WebApplication app, FleetStore fleet, VehicleManagementStore vehicles, TransportStore store)
        {
            app.MapPost("/api/contract/list", (ContractRequest request) =>
            {
                lock (store)
                {
                    return store.Contracts
                        .Where(x => request.VehicleIDs?.Contains(x.VehicleId) == true && x.ContractDate >= request.FromDate && x.ContractDate <= request.ToDate)
                        .OrderByDescending(x => x.ContractDate)
                        .Select(x => new
                        {
                            PK_ContractDetailID = x.Id,
                            ContractSerial = x.Serial,
                            x.VehicleId,
                            PrivateCode = PrivateCode(vehicles, x.VehicleId),
                            x.EmployeeName,
                            x.ContractDate
                        })
                        .ToList();
                }
            });

            MapDrivers(app, fleet, vehicles, store);
            MapTransportTypes(app, fleet, vehicles, store);

            app.MapPost("/api/contract/detail", (ContractDetailRequest request) =>
            {
                lock (store)
                {
                    var x = store.Contracts.FirstOrDefault(c => c.Id == request.PK_ContractDetailID);
                    return x == null ? null : new
                    {
                        x.HeadTitle,
                        ContractName = x.Name,
                        ContractSerial = x.Serial,
                        x.ContractDate,
                        CompanyAModel = x.CompanyA,
                        CompanyBModel = x.CompanyB,
                        x.ArticleTitle,
                        DriverName = x.EmployeeName,
                        PrivateCode = PrivateCode(vehicles, x.VehicleId),
                        ItemCategoriesModel = x.Items,
                        x.Term
                    };
                }
            });
        }

        private static void MapDrivers(WebApplication app, FleetStore fleet, VehicleManagementStore vehicles, TransportStore store)
        {
            app.MapGet("/api/driver/list", (int companyId, int pageSize, int pageIndex) =>
            {
                lock (store)
                {
                    var drivers = store.Drivers.Where(x => x.CompanyId == companyId).OrderBy(x => x.DisplayName);
                    return (pageSize > 0 ? drivers.Skip(pageIndex * pageSize).Take(pageSize) : drivers).ToList();
                }
            });

            app.MapPost("/api/driver/delete", (DeleteDriverRequest request) =>
            {
                lock (store)
                {
                    return store.Drivers.RemoveAll(x => x.Id == request.DriverId && x.CompanyId == request.CompanyId) > 0;
                }
            });

            // A swipe is kept when the vehicle is the company's and the card names a driver; a
            // listed driver's id must be the company's.
            app.MapPost("/api/swipecard/send", (SwipeCardRequest request) =>
            {
                bool known;
                lock (vehicles)
                {
                    known = vehicles.Vehicles.Any(x => x.VehicleId == request.VehicleID && x.CompanyId == request.CompanyID);
                }
                lock (store)
                {
                    if (!known || string.IsNullOrWhiteSpace(request.DriverLicense) || string.IsNullOrWhiteSpace(request.DriverName)
                        || (request.DriverID.HasValue && !store.Drivers.Any(x => x.Id == request.DriverID && x.CompanyId == request.CompanyID)))
                    {
                        return SwipeInputInvalid;
                    }
                    store.CardSwipes.Add(new CardSwipe
                    {
                        UserId = request.UserID,
                        SendDate = DateTime.Now,
                        VehicleId = request.VehicleID,
                        VehiclePlate = request.VehiclePlate,
                        DriverId = request.DriverID,
                        DriverLicense = request.DriverLicense,
                        DriverName = request.DriverName
                    });
                    return SwipeSuccess;
                }
            });

            app.MapPost("/api/swipecard/history", (HistorySwipeCardRequest request) =>
            {
                lock (store)
                {
                    return store.CardSwipes
                        .Where(x => x.UserId == request.UserID && x.SendDate >= request.DayStart && x.SendDate <= request.DayEnd)
                        .OrderByDescending(x => x.SendDate)
                        .Select(x => new { x.SendDate, x.VehiclePlate, x.DriverLicense, x.DriverName })
                        .ToList();
                }
            });
        }

        private static void MapTransportTypes(WebApplication app, FleetStore fleet, VehicleManagementStore vehicles, TransportStore store)
        {
            app.MapGet("/api/vehicletransporttype/provinces", () =>
            {
                lock (store)
                {
                    return store.Provinces.ToList();
                }
            });

            app.MapGet("/api/vehicletransporttype/transporttypes", () =>
            {
                lock (store)
                {
                    return store.TransportTypes.ToList();
                }
            });

            app.MapGet("/api/vehicletransporttype/list", (int companyId) =>
            {
                lock (vehicles)
                {
                    lock (store)
                    {
                        return vehicles.Vehicles.Where(x => x.CompanyId == companyId).OrderBy(x => x.PrivateCode).Select(x =>
                        {
                            var type = store.VehicleTransportTypes.FirstOrDefault(t => t.VehicleId == x.VehicleId) ?? new VehicleTransportType();
                            return new
                            {
                                FK_VehicleID = x.VehicleId,
                                x.PrivateCode,
                                x.VehiclePlate,
                                IsBGTForward = !vehicles.NotForwardedVehicleIds.Contains(x.VehicleId),
                                PK_ProvinceID = type.ProvinceId,
                                ProvinceName = store.Provinces.FirstOrDefault(p => p.Key == type.ProvinceId)?.Value,
                                PK_TransportTypeID = type.TransportTypeId,
                                TranportTypeName = store.TransportTypes.FirstOrDefault(p => p.Key == type.TransportTypeId)?.Value,
                                type.Seat,
                                type.Payload
                            };
                        }).ToList();
                    }
                }
            });

            // Saved for every vehicle named when the user is known, the vehicles are the company's
            // and the province and type exist; the forwarding status goes with them.
            app.MapPost("/api/vehicletransporttype/save", (BgtTransportTypeRequest request) =>
            {
                lock (fleet)
                {
                    if (!fleet.Users.Any(x => x.UserId == request.UserID))
                    {
                        return false;
                    }
                }
                var ids = (request.VehicleIDs ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries).Select(x => long.TryParse(x, out var id) ? id : 0).ToList();
                lock (vehicles)
                {
                    lock (store)
                    {
                        if (ids.Count == 0 || ids.Any(id => !vehicles.Vehicles.Any(x => x.VehicleId == id && x.CompanyId == request.CompanyID))
                            || !store.Provinces.Any(x => x.Key == request.PK_ProvinceID) || !store.TransportTypes.Any(x => x.Key == request.PK_TransportTypeID))
                        {
                            return false;
                        }
                        foreach (var id in ids)
                        {
                            store.VehicleTransportTypes.RemoveAll(x => x.VehicleId == id);
                            store.VehicleTransportTypes.Add(new VehicleTransportType { VehicleId = id, ProvinceId = request.PK_ProvinceID, TransportTypeId = request.PK_TransportTypeID, Seat = request.Seat, Payload = request.Payload });
                            vehicles.NotForwardedVehicleIds.Remove(id);
                            if (!request.IsBGTForward)
                            {
                                vehicles.NotForwardedVehicleIds.Add(id);
                            }
                        }
                        return true;
                    }
                }
            });
        }

        private static string PrivateCode(VehicleManagementStore vehicles, long vehicleId)
        {
            lock (vehicles)
            {
                return vehicles.Vehicles.FirstOrDefault(v => v.VehicleId == vehicleId)?.PrivateCode;
            }
        }
    }
}
