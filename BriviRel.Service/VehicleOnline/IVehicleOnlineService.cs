using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The vehicles online, their groups and the company's settings of the online screens.</summary>
    public interface IVehicleOnlineService
    {
        /// <summary>The company's vehicle groups the user sees; empty when the server gave no answer.</summary>
        Task<List<VehicleGroupModel>> GetListVehicleGroupAsync(Guid userId, int companyId);

        /// <summary>The vehicles online the user sees in the company; null when the server gave no answer.</summary>
        Task<List<VehicleOnline>> GetListVehicleOnline(VehicleOnlineRequest request);

        /// <summary>The company's settings of the online screens; empty when the server gave no answer.</summary>
        Task<List<CompanyConfiguration>> UpdateCompanyConfiguration(int companyId);

        /// <summary>A page of the companies the user may switch to that match the keyword; null when the server gave no answer.</summary>
        Task<List<Company>> GetListCompanyByKeyword(SearchCompanyRequest request);
    }
}
