// Stand-in of the fleet server: the transport screens' routes (contracts, drivers and their card
// swipes, transport orders, delivery photos, forwarding types), answered from TransportStore.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>api/contract/*.</summary>
    public static class TransportRoutes
    {
        public record ContractRequest(DateTime FromDate, DateTime ToDate, List<long> VehicleIDs);

        public record ContractDetailRequest(Guid PK_ContractDetailID, int LanguageId);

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

        private static string PrivateCode(VehicleManagementStore vehicles, long vehicleId)
        {
            lock (vehicles)
            {
                return vehicles.Vehicles.FirstOrDefault(v => v.VehicleId == vehicleId)?.PrivateCode;
            }
        }
    }
}
