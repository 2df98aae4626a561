/*
 * Asks the API for the agency list, with the keyword escaped so "A&B" goes as "A%26B" and null
 * goes as empty.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The agencies through the API.</summary>
    public class AgencyService : ServiceBase, IAgencyService
    {
        public Task<List<AgencyResponse>> GetListAgency(string keyword)
        {
            return TryCallAsync(() => RequestProvider.GetAsync<List<AgencyResponse>>($"api/agency/list?keyword={Uri.EscapeDataString(keyword ?? string.Empty)}"));
        }
    }
}
