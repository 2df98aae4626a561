/*
 * Wraps the maintenance endpoints under api/maintenance, one call per method, each run through
 * TryCallAsync so that ServiceBase decides what a failed call yields. Reads that take only ids go
 * as GETs with the values in the query, and the rest post a request object. Create and update take
 * the same request type but go to different addresses and return different results, so the
 * operation is chosen by the method called, not by the request.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>Vehicles' maintenance through the API.</summary>
    public class MaintenanceService : ServiceBase, IMaintenanceService
    {
        public Task<List<MaintenanceServiceTypeResponse>> GetListMaintenanceServiceType(int companyId, int languageId, long vehicleId)
        {
            // All three ids go into the query as numbers. A vehicleId of 0 is still sent, so the
            // address ends, for example, in companyId=12&languageId=1&vehicleId=0.
            return TryCallAsync(() => RequestProvider.GetAsync<List<MaintenanceServiceTypeResponse>>($"api/maintenance/servicetypes?companyId={companyId}&languageId={languageId}&vehicleId={vehicleId}"));
        }

        public Task<List<MaintenanceVehicleResponse>> GetListMaintenanceVehicle(MaintenanceVehicleRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<MaintenanceVehicleRequest, List<MaintenanceVehicleResponse>>("api/maintenance/vehicles", request));
        }

        public Task<MaintenanceVehicleDetailResponse> GetListMaintenanceVehicleDetail(MaintenanceVehicleDetailRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<MaintenanceVehicleDetailRequest, MaintenanceVehicleDetailResponse>("api/maintenance/vehicledetail", request));
        }

        public Task<MaintenanceDetailResponse> GetMaintenanceDetail(Guid serviceId, long vehicleId, int languageId)
        {
            // The Guid is written in its default form, hex digits in hyphenated groups, which
            // needs no escaping in the query.
            return TryCallAsync(() => RequestProvider.GetAsync<MaintenanceDetailResponse>($"api/maintenance/detail?serviceId={serviceId}&vehicleId={vehicleId}&languageId={languageId}"));
        }

        public Task<VehicleAccumulationInfoResponse> GetVehicleAccumulationInfo(int companyId, long vehicleId, DateTime date)
        {
            // The date is written as year-month-day, a literal T, then 24-hour time to the second.
            // Any fraction of a second and the DateTime's kind or offset are dropped, so the
            // server gets no zone with it.
            return TryCallAsync(() => RequestProvider.GetAsync<VehicleAccumulationInfoResponse>($"api/maintenance/accumulation?companyId={companyId}&vehicleId={vehicleId}&date={date:yyyy-MM-ddTHH:mm:ss}"));
        }

        public Task<List<MaintenanceServiceDefaultResponse>> GetMaintenanceVehicleDefault(MaintenanceServiceDefaultRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<MaintenanceServiceDefaultRequest, List<MaintenanceServiceDefaultResponse>>("api/maintenance/defaults", request));
        }

        public Task<InsertVehicleMaintenanceResponse> CreateMaintenanceVehicle(CreateUpdateMaintenanceVehicleRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<CreateUpdateMaintenanceVehicleRequest, InsertVehicleMaintenanceResponse>("api/maintenance/create", request));
        }

        public Task<bool> UpdateMaintenanceVehicle(CreateUpdateMaintenanceVehicleRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<CreateUpdateMaintenanceVehicleRequest, bool>("api/maintenance/update", request));
        }

        public Task<bool> DeleteMaintenanceVehicle(Guid serviceId, long vehicleId)
        {
            // A delete has no request type of its own. The two ids are posted as an anonymous
            // object with properties ServiceID and VehicleID, with object as the body type.
            return TryCallAsync(() => RequestProvider.PostAsync<object, bool>("api/maintenance/delete", new { ServiceID = serviceId, VehicleID = vehicleId }));
        }

        public Task<List<VehicleMaintenanceHistoryResponse>> GetListVehicleMaintenanceHistory(VehicleMaintenanceHistoryRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<VehicleMaintenanceHistoryRequest, List<VehicleMaintenanceHistoryResponse>>("api/maintenance/history", request));
        }
    }
}
