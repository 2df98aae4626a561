/*
 * Fetches the paper kinds by GET with company and language in the query, and posts the history
 * request as given; both calls go through TryCallAsync.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>Vehicles' papers through the API.</summary>
    public class PaperService : ServiceBase, IPaperService
    {
        public Task<List<PaperCategoryResponse>> GetListPaperCategory(int companyId, int languageId)
        {
            return TryCallAsync(() => RequestProvider.GetAsync<List<PaperCategoryResponse>>($"api/paper/categories?companyId={companyId}&languageId={languageId}"));
        }

        public Task<List<PaperHistoryResponse>> GetListPaperHistory(PaperHistoryRequest request)
        {
            // Paging and order are left to the server; the list is returned as it arrives.
            return TryCallAsync(() => RequestProvider.PostAsync<PaperHistoryRequest, List<PaperHistoryResponse>>("api/paper/history", request));
        }
    }
}
