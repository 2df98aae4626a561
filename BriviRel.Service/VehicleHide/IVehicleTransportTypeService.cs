using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;
using BriviRel.Entities.RequestEntity;

namespace BriviRel.Service
{
    /// <summary>The forwarding of vehicles' data to the transport authority (TCĐB).</summary>
    public interface IVehicleTransportTypeService
    {
        /// <summary>Whether each vehicle's data is forwarded; null when the server gave no answer.</summary>
        Task<List<VehicleBGTForwardStatusResponse>> GetListBGTForwardStatus(VehicleBGTForwardStatusRequest request);
    }
}
