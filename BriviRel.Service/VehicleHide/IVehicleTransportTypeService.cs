using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;
using BriviRel.Entities.RequestEntity;
using BriviRel.Entities.ResponeEntity;

namespace BriviRel.Service
{
    /// <summary>The forwarding of vehicles' data to the transport authority (TCĐB).</summary>
    public interface IVehicleTransportTypeService
    {
        /// <summary>Whether each vehicle's data is forwarded; null when the server gave no answer.</summary>
        Task<List<VehicleBGTForwardStatusResponse>> GetListBGTForwardStatus(VehicleBGTForwardStatusRequest request);

        /// <summary>The company's vehicles with their transport type, province and seats/payload; null when the server gave no answer.</summary>
        Task<List<VehicleTransportTypeRespone>> GetListVehicleTransportType(int companyId);

        /// <summary>The provinces whose department may manage a vehicle.</summary>
        Task<List<ComboboxResponse>> GetListProvinces();

        /// <summary>The ministry's transport types.</summary>
        Task<List<ComboboxResponse>> GetListTransportTypes();

        /// <summary>Saves the values for every vehicle of the request; false when refused or not answered.</summary>
        Task<bool> SaveVehicleTransportType(BgtTransportTypeRequest request);
    }
}
