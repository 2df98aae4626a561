/*
 * Sends the three delivery-photo requests as POST bodies to api/delivery paths through
 * TryCallAsync, with no fallback value for any of them.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;
using BriviRel.Entities.RequestEntity;

namespace BriviRel.Service
{
    /// <summary>The delivery photos through the API.</summary>
    public class DeliveryPhotoService : ServiceBase, IDeliveryPhotoService
    {
        public Task<List<DeliveryHistoryResponse>> GetListDeliveryPhoto(DeliveryHistoryRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<DeliveryHistoryRequest, List<DeliveryHistoryResponse>>("api/delivery/list", request));
        }

        /// <summary>
        /// One path both adds and changes photos, since the interface offers no separate add; the
        /// bool is the server's reply as it comes.
        /// </summary>
        public Task<bool> ModifyDeliveryPhoto(DeliveryModifyRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<DeliveryModifyRequest, bool>("api/delivery/modify", request));
        }

        public Task<bool> DeleteDeliveryPhoto(DeliveryHistoryDeleteRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<DeliveryHistoryDeleteRequest, bool>("api/delivery/delete", request));
        }
    }
}
