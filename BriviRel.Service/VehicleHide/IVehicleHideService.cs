using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>Hiding vehicles: the reasons, the change of their flags and its history.</summary>
    public interface IVehicleHideService
    {
        /// <summary>The reasons one may give; null when the server gave no answer.</summary>
        Task<List<VehicleHideErrorTypeResponse>> GetListErrorType();

        /// <summary>Sets the vehicles' hide flags; false when the server refused or gave no answer.</summary>
        Task<bool> SendHideVehicle(SendVehicleHideRequest request);

        /// <summary>The changes of the vehicles' hide flags; null when the server gave no answer.</summary>
        Task<List<VehicleHideHistoryResponse>> GetListVehicleHideHistory(VehiceHideHistoryRequest request);
    }
}
