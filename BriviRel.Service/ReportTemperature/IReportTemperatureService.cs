using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities.RequestEntity;
using BriviRel.Entities.ResponeEntity;

namespace BriviRel.Service
{
    /// <summary>The temperature reports.</summary>
    public interface IReportTemperatureService
    {
        /// <summary>The points of a vehicle's temperature chart; null when the server gave no answer.</summary>
        Task<List<TemperatureChartReportResponse>> GetListChartTemperature(TemperatureChartRequest request);
    }
}
