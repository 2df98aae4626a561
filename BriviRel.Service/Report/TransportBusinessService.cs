/*
 * Adds the station list to the transport-business report, whose rows come through
 * ReportServiceBase.GetData.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    public class TransportBusinessService : ReportServiceBase<TransportBusinessRequest, TransportBusinessModel>, ITransportBusinessService
    {
        public TransportBusinessService() : base("api/report/transportbusiness") { }

        public Task<List<ComboboxRequest>> GetLandmarks(int companyId)
        {
            // A GET to its own address, apart from the report's, with the company id in the query.
            return TryCallAsync(() => RequestProvider.GetAsync<List<ComboboxRequest>>($"api/report/landmarks?companyId={companyId}"));
        }
    }
}
