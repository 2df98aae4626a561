/*
 * Passes each KPI question to the server and hands back its answer unchanged. Five of the six
 * calls post their request object to an address under api/kpidriver, and the tutorial call is a
 * GET with the language in the query. Every call is wrapped in TryCallAsync from ServiceBase, and
 * RequestProvider carries the request. The request is handed over as a lambda rather than as a
 * started task, so TryCallAsync is the one that starts it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The drivers' KPI through the API.</summary>
    public class KPIDriverService : ServiceBase, IKPIDriverService
    {
        public Task<KpiDriverDataByDayResponse> GetKpiDriverDataByDay(KpiDriverDataByDayRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<KpiDriverDataByDayRequest, KpiDriverDataByDayResponse>("api/kpidriver/byday", request));
        }

        public Task<KpiDriverPointDataByGeneralResponse> GetKpiDriverPointDataByGeneral(KpiDriverPointDataByGeneralRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<KpiDriverPointDataByGeneralRequest, KpiDriverPointDataByGeneralResponse>("api/kpidriver/general", request));
        }

        public Task<List<AlertOnlineDetailModel>> GetKpiDriverAlertDataByGeneral(KpiDriverAlertDataByGeneralRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<KpiDriverAlertDataByGeneralRequest, List<AlertOnlineDetailModel>>("api/kpidriver/alert", request));
        }

        /// <summary>
        /// The language id goes into the query as a plain number, so languageId 2 gives
        /// api/kpidriver/tutorial?languageId=2.
        /// </summary>
        public Task<List<KpiDriverTutorialDataByGeneralResponse>> GetKpiDriverTutorialDataByGeneral(int languageId)
        {
            return TryCallAsync(() => RequestProvider.GetAsync<List<KpiDriverTutorialDataByGeneralResponse>>($"api/kpidriver/tutorial?languageId={languageId}"));
        }

        public Task<KpiDriverPointMeDataByMonthResponse> GetKpiDriverPointMeDataByMonth(KpiDriverPointMeDataByMonthRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<KpiDriverPointMeDataByMonthRequest, KpiDriverPointMeDataByMonthResponse>("api/kpidriver/pointme", request));
        }

        /// <summary>
        /// The ranking and its order come back from the server; nothing is sorted here.
        /// </summary>
        public Task<List<KpiDriverRankDataByMonthResponse>> GetKpiDriverRankDataByMonth(KpiDriverRankDataByMonthRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<KpiDriverRankDataByMonthRequest, List<KpiDriverRankDataByMonthResponse>>("api/kpidriver/rank", request));
        }
    }
}
