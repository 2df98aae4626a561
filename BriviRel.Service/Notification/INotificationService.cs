using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The user's notices.</summary>
    public interface INotificationService
    {
        /// <summary>A page of the user's notices; null when the server gave no answer.</summary>
        Task<List<NotificationRespone>> GetListNotification(NotificationRequest request);

        /// <summary>Marks the notice read; false when the server refused or gave no answer.</summary>
        Task<bool> UpdateIsReadNotification(NotificationUpdateRequest request);

        /// <summary>Deletes the notice, or all of the user's without a notice id.</summary>
        Task<bool> DeleteNotification(NotificationUpdateRequest request);

        /// <summary>The attached file's content; null when it could not be had.</summary>
        Task<byte[]> DownloadFile(string fileAttach);
    }
}
