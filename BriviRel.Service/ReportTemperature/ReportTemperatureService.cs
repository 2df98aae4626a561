/*
 * Posts the chart request to the temperature-chart address and returns the points as the server
 * sends them, through TryCallAsync. Its request and response types come from the RequestEntity and
 * ResponeEntity namespaces.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities.RequestEntity;
using BriviRel.Entities.ResponeEntity;

namespace BriviRel.Service
{
    /// <summary>The temperature reports through the API.</summary>
    public class ReportTemperatureService : ServiceBase, IReportTemperatureService
    {
        public Task<List<TemperatureChartReportResponse>> GetListChartTemperature(TemperatureChartRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<TemperatureChartRequest, List<TemperatureChartReportResponse>>("api/report/temperaturechart", request));
        }
    }
}
