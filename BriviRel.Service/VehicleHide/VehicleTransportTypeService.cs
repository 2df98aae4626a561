/*
 * Maps the forwarding calls to the API under api/vehicletransporttype through RequestProvider and
 * ServiceBase.TryCallAsync. The forward status and the save POST their request object, and the
 * lists keyed by company or taking nothing use GET. The province and transport-type lists share
 * ComboboxResponse, so both can fill the same kind of picker.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;
using BriviRel.Entities.RequestEntity;
using BriviRel.Entities.ResponeEntity;

namespace BriviRel.Service
{
    /// <summary>The forwarding to the transport authority through the API.</summary>
    public class VehicleTransportTypeService : ServiceBase, IVehicleTransportTypeService
    {
        public Task<List<VehicleBGTForwardStatusResponse>> GetListBGTForwardStatus(VehicleBGTForwardStatusRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<VehicleBGTForwardStatusRequest, List<VehicleBGTForwardStatusResponse>>("api/vehicletransporttype/bgtforwardstatus", request));
        }

        public Task<List<VehicleTransportTypeRespone>> GetListVehicleTransportType(int companyId)
        {
            // The company id goes into the query as a plain integer; each vehicle's transport
            // type, province and seats or payload come back in one list.
            return TryCallAsync(() => RequestProvider.GetAsync<List<VehicleTransportTypeRespone>>($"api/vehicletransporttype/list?companyId={companyId}"));
        }

        public Task<List<ComboboxResponse>> GetListProvinces()
        {
            // Neither picker list takes a parameter, so each returns the same values for every
            // company.
            return TryCallAsync(() => RequestProvider.GetAsync<List<ComboboxResponse>>("api/vehicletransporttype/provinces"));
        }

        public Task<List<ComboboxResponse>> GetListTransportTypes()
        {
            return TryCallAsync(() => RequestProvider.GetAsync<List<ComboboxResponse>>("api/vehicletransporttype/transporttypes"));
        }

        public Task<bool> SaveVehicleTransportType(BgtTransportTypeRequest request)
        {
            // The whole request, with all its vehicles, is POSTed at once and answered with one
            // bool.
            return TryCallAsync(() => RequestProvider.PostAsync<BgtTransportTypeRequest, bool>("api/vehicletransporttype/save", request));
        }
    }
}
