/*
 * Sends each vehicle-online call as one request through RequestProvider and
 * ServiceBase.TryCallAsync. The group and configuration reads pass a new empty list to
 * TryCallAsync, which is the empty result their interface promises, while the vehicle list and
 * company search pass none and so give null. The class keeps no fields of its own.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The vehicles online through the API.</summary>
    public class VehicleOnlineService : ServiceBase, IVehicleOnlineService
    {
        public Task<List<VehicleGroupModel>> GetListVehicleGroupAsync(Guid userId, int companyId)
        {
            var uri = $"api/vehicleonline/groups?userId={userId}&companyId={companyId}";
            // The empty list passed here is what the caller gets instead of null, so pages can
            // bind to it without a null check.
            return TryCallAsync(() => RequestProvider.GetAsync<List<VehicleGroupModel>>(uri), new List<VehicleGroupModel>());
        }

        public Task<List<VehicleOnline>> GetListVehicleOnline(VehicleOnlineRequest request)
        {
            // No fallback is passed here, so callers must handle null.
            return TryCallAsync(() => RequestProvider.PostAsync<VehicleOnlineRequest, List<VehicleOnline>>("api/vehicleonline/list", request));
        }

        public Task<List<CompanyConfiguration>> UpdateCompanyConfiguration(int companyId)
        {
            var uri = $"api/vehicleonline/companyconfiguration?companyId={companyId}";
            // Despite its name, this method only reads the configuration with a GET and sends
            // nothing to change it.
            return TryCallAsync(() => RequestProvider.GetAsync<List<CompanyConfiguration>>(uri), new List<CompanyConfiguration>());
        }

        public Task<List<Company>> GetListCompanyByKeyword(SearchCompanyRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<SearchCompanyRequest, List<Company>>("api/company/searchbykeyword", request));
        }
    }
}
