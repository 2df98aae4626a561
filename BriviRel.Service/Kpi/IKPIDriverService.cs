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

        /// <summary>The signed-in user's driver's score of a period and the behaviours counted; null when the user is no driver or the server gave no answer.</summary>
        Task<KpiDriverPointDataByGeneralResponse> GetKpiDriverPointDataByGeneral(KpiDriverPointDataByGeneralRequest request);

        /// <summary>The driver's newest alerts, newest first; null when the server gave no answer.</summary>
        Task<List<AlertOnlineDetailModel>> GetKpiDriverAlertDataByGeneral(KpiDriverAlertDataByGeneralRequest request);

        /// <summary>The driving tips in the language (1 Vietnamese, 2 English); null when the server gave no answer.</summary>
        Task<List<KpiDriverTutorialDataByGeneralResponse>> GetKpiDriverTutorialDataByGeneral(int languageId);

        /// <summary>A driver's scores of a period, with one entry per day with trips; null when the server gave no answer.</summary>
        Task<KpiDriverPointMeDataByMonthResponse> GetKpiDriverPointMeDataByMonth(KpiDriverPointMeDataByMonthRequest request);

        /// <summary>The company's drivers ranked on a period, best first; null when the server gave no answer.</summary>
        Task<List<KpiDriverRankDataByMonthResponse>> GetKpiDriverRankDataByMonth(KpiDriverRankDataByMonthRequest request);
    }
}
