/*
 * Posts card swipes and history queries to api/swipecard paths through TryCallAsync.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The card swipes through the API.</summary>
    public class SwipeCardService : ServiceBase, ISwipeCardService
    {
        public Task<ReturnCodeDriverCard> SendSwipeCard(SwipeCardRequest request)
        {
            // UnKnowError is handed over as the value to fall back on, so a failed send reads as
            // that code rather than as the enum's default.
            return TryCallAsync(() => RequestProvider.PostAsync<SwipeCardRequest, ReturnCodeDriverCard>("api/swipecard/send", request), ReturnCodeDriverCard.UnKnowError);
        }

        public Task<List<HistorySwipeCardResponse>> GetHistorySwipeCard(HistorySwipeCardRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<HistorySwipeCardRequest, List<HistorySwipeCardResponse>>("api/swipecard/history", request));
        }
    }
}
