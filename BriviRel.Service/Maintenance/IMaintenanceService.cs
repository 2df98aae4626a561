using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>Vehicles' maintenance: the service items, what is due, the visits and their history.</summary>
    public interface IMaintenanceService
    {
        /// <summary>The company's service items; for a vehicle (vehicleId above 0) with the status of each.</summary>
        Task<List<MaintenanceServiceTypeResponse>> GetListMaintenanceServiceType(int companyId, int languageId, long vehicleId);

        /// <summary>The fleet overview: each vehicle with counts of its overdue, due soon and not due items.</summary>
        Task<List<MaintenanceVehicleResponse>> GetListMaintenanceVehicle(MaintenanceVehicleRequest request);

        /// <summary>One vehicle's totals and items.</summary>
        Task<MaintenanceVehicleDetailResponse> GetListMaintenanceVehicleDetail(MaintenanceVehicleDetailRequest request);

        /// <summary>One item of a vehicle, for its edit form.</summary>
        Task<MaintenanceDetailResponse> GetMaintenanceDetail(Guid serviceId, long vehicleId, int languageId);

        /// <summary>The km and engine hours the vehicle had run on the date.</summary>
        Task<VehicleAccumulationInfoResponse> GetVehicleAccumulationInfo(int companyId, long vehicleId, DateTime date);

        /// <summary>The company's defaults of the picked items for a new visit.</summary>
        Task<List<MaintenanceServiceDefaultResponse>> GetMaintenanceVehicleDefault(MaintenanceServiceDefaultRequest request);

        /// <summary>Records a visit with its items.</summary>
        Task<InsertVehicleMaintenanceResponse> CreateMaintenanceVehicle(CreateUpdateMaintenanceVehicleRequest request);

        /// <summary>Changes one item of a vehicle; false when refused.</summary>
        Task<bool> UpdateMaintenanceVehicle(CreateUpdateMaintenanceVehicleRequest request);

        /// <summary>Deletes one item of a vehicle; false when refused.</summary>
        Task<bool> DeleteMaintenanceVehicle(Guid serviceId, long vehicleId);

        /// <summary>The items of past visits, by service and dates.</summary>
        Task<List<VehicleMaintenanceHistoryResponse>> GetListVehicleMaintenanceHistory(VehicleMaintenanceHistoryRequest request);
    }
}
