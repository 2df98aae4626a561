using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>Drivers' cards swiped from the phone.</summary>
    public interface ISwipeCardService
    {
        Task<ReturnCodeDriverCard> SendSwipeCard(SwipeCardRequest request);

        /// <summary>The user's swipes in the range; null when the server gave no answer.</summary>
        Task<List<HistorySwipeCardResponse>> GetHistorySwipeCard(HistorySwipeCardRequest request);
    }
}
