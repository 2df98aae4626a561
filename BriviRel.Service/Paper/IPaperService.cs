using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>Vehicles' papers: their kinds and the history of their records.</summary>
    public interface IPaperService
    {
        /// <summary>The kinds of papers; null when the server gave no answer.</summary>
        Task<List<PaperCategoryResponse>> GetListPaperCategory(int companyId, int languageId);

        /// <summary>A page of the records, newest change first; null when the server gave no answer.</summary>
        Task<List<PaperHistoryResponse>> GetListPaperHistory(PaperHistoryRequest request);
    }
}
