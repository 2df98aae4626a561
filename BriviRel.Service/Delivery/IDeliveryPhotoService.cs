using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;
using BriviRel.Entities.RequestEntity;

namespace BriviRel.Service
{
    /// <summary>The photos that prove a delivery: listed, added or changed, deleted.</summary>
    public interface IDeliveryPhotoService
    {
        /// <summary>The company's deliveries in the range; null when the server gave no answer.</summary>
        Task<List<DeliveryHistoryResponse>> GetListDeliveryPhoto(DeliveryHistoryRequest request);

        Task<bool> ModifyDeliveryPhoto(DeliveryModifyRequest request);

        Task<bool> DeleteDeliveryPhoto(DeliveryHistoryDeleteRequest request);
    }
}
