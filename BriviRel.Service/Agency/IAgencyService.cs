using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The maker's dealers and service agencies.</summary>
    public interface IAgencyService
    {
        /// <summary>The agencies whose name or address holds the keyword (all for an empty one); null when the server gave no answer.</summary>
        Task<List<AgencyResponse>> GetListAgency(string keyword);
    }
}
