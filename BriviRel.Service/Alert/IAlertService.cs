using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;
using BriviRel.Entities.RequestEntity.Alert;

namespace BriviRel.Service
{
    /// <summary>The vehicles' alerts and the user's rules for receiving them.</summary>
    public interface IAlertService
    {
        /// <summary>A page of alerts, newest first; null when the server gave no answer.</summary>
        Task<List<AlertOnlineDetailModel>> GetAlertOnline(AlertOnlineRequest request);

        Task<bool> ReadAlert(AlertReadRequest request);

        /// <summary>Raises an SOS alert of the vehicle; false when the server refused it or gave no answer.</summary>
        Task<bool> SendAlertSOS(AlertSOSRequest request);

        /// <summary>Keeps how the alert was handled; false when the server refused it or gave no answer.</summary>
        Task<bool> HandleAlert(AlertHandleRequest request);

        Task<AlertOnlineDetailModel> GetAlertDetail(int alertId, int companyId, int xnCode);

        /// <summary>The alert that a push message names by its key.</summary>
        Task<AlertOnlineDetailModel> GetAlertDetailFirebase(int companyId, string alertKey, int xnCode);

        Task<AlertMaskModel> GetAlertMask(long alertId, int companyId);

        Task<List<AlertTypeModel>> GetAlertTypeAsync(int companyId);

        /// <summary>The count of the driver's unread alerts; 0 when the server gave no answer.</summary>
        Task<int> GetAlertCountDriver(AlertCountDriverRequest request);

        Task<List<AlertUserConfigurationsRespone>> GetAllAlertUserConfigurations(Guid userId);

        /// <summary>Adds or changes a rule; null when the server gave no answer.</summary>
        Task<ResponseBaseModel<AlertUserConfigResult>> SendAlertUserConfig(AlertUserConfigurationsRequest request);

        /// <summary>Data is false when the rule was not deleted or the server gave no answer.</summary>
        Task<ResponseBaseModel<bool>> DeleteAlertUserConfig(DeleteAlertUserConfigurationRequest request);
    }
}
