using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The drivers' KPI: their scores computed by the server from their trips and driving behaviour, and their ranking.</summary>
    public interface IKPIDriverService
    {
        /// <summary>A driver's scores of a day by criterion; null when the server gave no answer.</summary>
        Task<KpiDriverDataByDayResponse> GetKpiDriverDataByDay(KpiDriverDataByDayRequest request);

        /// <summary>A driver's scores of a period, with one entry per day with trips; null when the server gave no answer.</summary>
        Task<KpiDriverPointMeDataByMonthResponse> GetKpiDriverPointMeDataByMonth(KpiDriverPointMeDataByMonthRequest request);

        /// <summary>The company's drivers ranked on a period, best first; null when the server gave no answer.</summary>
        Task<List<KpiDriverRankDataByMonthResponse>> GetKpiDriverRankDataByMonth(KpiDriverRankDataByMonthRequest request);
    }
}
