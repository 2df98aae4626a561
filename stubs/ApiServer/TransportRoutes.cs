// Stand-in of the fleet server: the transport screens' routes (contracts, drivers and their card
// swipes, transport orders, delivery photos, forwarding types), answered from TransportStore.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>api/contract/*, api/driver/list, api/swipecard/*.</summary>
    public static class TransportRoutes
    {
        public record ContractRequest(DateTime FromDate, DateTime ToDate, List<long> VehicleIDs);

        public record ContractDetailRequest(Guid PK_ContractDetailID, int LanguageId);

        public record SwipeCardRequest(int CompanyID, int XNCode, long VehicleID, string VehiclePlate, int? DriverID, string DriverLicense, string DriverName, Guid UserID);

        public record HistorySwipeCardRequest(DateTime DayStart, DateTime DayEnd, Guid UserID);

        /// <summary>The answers to a card swipe (the app's ReturnCodeDriverCard).</summary>
        private const int SwipeSuccess = 1, SwipeInputInvalid = 4;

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

        private static string PrivateCode(VehicleManagementStore vehicles, long vehicleId)
        {
            lock (vehicles)
            {
                return vehicles.Vehicles.FirstOrDefault(v => v.VehicleId == vehicleId)?.PrivateCode;
            }
        }
    }
}
