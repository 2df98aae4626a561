/*
 * Wraps the notice endpoints under api/notification/inbox and runs each call through TryCallAsync.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The user's notices through the API.</summary>
    public class NotificationService : ServiceBase, INotificationService
    {
        public Task<List<NotificationRespone>> GetListNotification(NotificationRequest request)
        {
            // The address is built before TryCallAsync runs, so a null request throws here at the
            // call rather than inside the wrapped call.
            var uri = $"api/notification/inbox?userId={request.UserId}&pageIndex={request.PageIndex}&pageSize={request.PageSize}";
            return TryCallAsync(() => RequestProvider.GetAsync<List<NotificationRespone>>(uri));
        }

        public Task<bool> UpdateIsReadNotification(NotificationUpdateRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<NotificationUpdateRequest, bool>("api/notification/inbox/read", request));
        }

        /// <summary>
        /// Posts the same request type as the read call, but to the delete address.
        /// </summary>
        public Task<bool> DeleteNotification(NotificationUpdateRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<NotificationUpdateRequest, bool>("api/notification/inbox/delete", request));
        }

        public Task<byte[]> DownloadFile(string fileAttach)
        {
            // The attachment string is used as the address as it stands, with nothing prefixed or
            // escaped here.
            return TryCallAsync(() => RequestProvider.GetBytesAsync(fileAttach));
        }
    }
}
