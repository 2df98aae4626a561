using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;
using BriviRel.Entities.RequestEntity;

namespace BriviRel.Service
{
    /// <summary>The forwarding to the transport authority through the API.</summary>
    public class VehicleTransportTypeService : ServiceBase, IVehicleTransportTypeService
    {
        public Task<List<VehicleBGTForwardStatusResponse>> GetListBGTForwardStatus(VehicleBGTForwardStatusRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<VehicleBGTForwardStatusRequest, List<VehicleBGTForwardStatusResponse>>("api/vehicletransporttype/bgtforwardstatus", request));
        }
    }
}
