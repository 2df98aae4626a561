/*
 * Each method sends one request to an alert endpoint through TryCallAsync, so no answer, an error
 * status or an unreadable body gives the fallback instead of an exception: null for models and
 * lists, false for bools and 0 for the count. GET methods put their ids in the query string, and
 * POST methods send the request object as a JSON body. The only state is the inherited
 * RequestProvider.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;
using BriviRel.Entities.RequestEntity.Alert;

namespace BriviRel.Service
{
    /// <summary>The alerts through the API.</summary>
    public class AlertService : ServiceBase, IAlertService
    {
        public Task<List<AlertOnlineDetailModel>> GetAlertOnline(AlertOnlineRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<AlertOnlineRequest, List<AlertOnlineDetailModel>>("api/alert/online", request));
        }

        public Task<bool> ReadAlert(AlertReadRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<AlertReadRequest, bool>("api/alert/read", request));
        }

        public Task<bool> SendAlertSOS(AlertSOSRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<AlertSOSRequest, bool>("api/alert/sos", request));
        }

        public Task<bool> HandleAlert(AlertHandleRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<AlertHandleRequest, bool>("api/alert/handle", request));
        }

        public Task<AlertOnlineDetailModel> GetAlertDetail(int alertId, int companyId, int xnCode)
        {
            // The ids are numbers, so they go into the query without escaping.
            return TryCallAsync(() => RequestProvider.GetAsync<AlertOnlineDetailModel>($"api/alert/detail?alertId={alertId}&companyId={companyId}&xnCode={xnCode}"));
        }

        public Task<AlertOnlineDetailModel> GetAlertDetailFirebase(int companyId, string alertKey, int xnCode)
        {
            // The key is escaped so that spaces or '&' in it cannot break the query, and null is
            // sent as an empty key.
            var uri = $"api/alert/detailfirebase?companyId={companyId}&alertKey={Uri.EscapeDataString(alertKey ?? string.Empty)}&xnCode={xnCode}";
            return TryCallAsync(() => RequestProvider.GetAsync<AlertOnlineDetailModel>(uri));
        }

        public Task<AlertMaskModel> GetAlertMask(long alertId, int companyId)
        {
            return TryCallAsync(() => RequestProvider.GetAsync<AlertMaskModel>($"api/alert/mask?alertId={alertId}&companyId={companyId}"));
        }

        public Task<List<AlertTypeModel>> GetAlertTypeAsync(int companyId)
        {
            return TryCallAsync(() => RequestProvider.GetAsync<List<AlertTypeModel>>($"api/alert/types?companyId={companyId}"));
        }

        public Task<List<AlertUserConfigurationsRespone>> GetAllAlertUserConfigurations(Guid userId)
        {
            // The Guid is written in its default hyphenated form of 32 hex digits.
            return TryCallAsync(() => RequestProvider.GetAsync<List<AlertUserConfigurationsRespone>>($"api/alert/userconfigs?userId={userId}"));
        }

        public Task<int> GetAlertCountDriver(AlertCountDriverRequest request)
        {
            // On failure this gives 0, the same answer as a driver with no unread alerts.
            return TryCallAsync(() => RequestProvider.PostAsync<AlertCountDriverRequest, int>("api/alert/countdriver", request));
        }

        public Task<ResponseBaseModel<AlertUserConfigResult>> SendAlertUserConfig(AlertUserConfigurationsRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<AlertUserConfigurationsRequest, ResponseBaseModel<AlertUserConfigResult>>("api/alert/userconfig/save", request));
        }

        public Task<ResponseBaseModel<bool>> DeleteAlertUserConfig(DeleteAlertUserConfigurationRequest request)
        {
            // A new ResponseBaseModel is passed as the fallback, so callers get an object rather
            // than null and can read it without a null check.
            return TryCallAsync(() => RequestProvider.PostAsync<DeleteAlertUserConfigurationRequest, ResponseBaseModel<bool>>("api/alert/userconfig/delete", request),
                new ResponseBaseModel<bool>());
        }
    }
}
