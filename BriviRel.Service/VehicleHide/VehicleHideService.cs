/*
 * Forwards the three vehicle-hide calls to the API under api/vehiclehide through RequestProvider
 * and ServiceBase.TryCallAsync. The reasons list is a parameterless GET, while sending hide flags
 * and reading their history POST the request object.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>Hiding vehicles through the API.</summary>
    public class VehicleHideService : ServiceBase, IVehicleHideService
    {
        public Task<List<VehicleHideErrorTypeResponse>> GetListErrorType()
        {
            return TryCallAsync(() => RequestProvider.GetAsync<List<VehicleHideErrorTypeResponse>>("api/vehiclehide/errortypes"));
        }

        public Task<bool> SendHideVehicle(SendVehicleHideRequest request)
        {
            // The answer is read directly as a bool, so the caller learns only whether the server
            // accepted the flags.
            return TryCallAsync(() => RequestProvider.PostAsync<SendVehicleHideRequest, bool>("api/vehiclehide/send", request));
        }

        public Task<List<VehicleHideHistoryResponse>> GetListVehicleHideHistory(VehiceHideHistoryRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<VehiceHideHistoryRequest, List<VehicleHideHistoryResponse>>("api/vehiclehide/history", request));
        }
    }
}
