using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The transport-business report: the trips of the vehicles between the company's stations in a period.</summary>
    public interface ITransportBusinessService : IReportService<TransportBusinessRequest, TransportBusinessModel>
    {
        /// <summary>The company's stations a trip may leave from or arrive at (Key: the station's id).</summary>
        Task<List<ComboboxRequest>> GetLandmarks(int companyId);
    }
}
