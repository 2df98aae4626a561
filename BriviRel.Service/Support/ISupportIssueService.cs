using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>Customer support: the categories and their guidance, the requests sent and the issues they open.</summary>
    public interface ISupportIssueService
    {
        /// <summary>The support categories in the language (1 Vietnamese, 2 other); null when the server gave no answer.</summary>
        Task<List<SupportCategoryResponse>> GetListSupportCategory(int languageId);

        /// <summary>The guidance questions of a category; null when the server gave no answer.</summary>
        Task<List<SupportDetailResponse>> GetSupportDetail(int supportCategoryId, int languageId);

        /// <summary>Sends a support request; null when the server gave no answer.</summary>
        Task<SupportRequestResponse> SendSupportRequest(SupportRequestRequest request);

        /// <summary>The user's issues that pass the filter; null when the server gave no answer.</summary>
        Task<List<IssueFilterResponse>> GetListIssueByFilter(IssueFilterRequest request);

        /// <summary>One issue with its status history; null when the server gave no answer.</summary>
        Task<IssueDetailResponse> GetDetailIssue(IssueDetailRequest request);

        /// <summary>Cancels a new issue; false when the server refused or gave no answer.</summary>
        Task<bool> DeleteIssue(IssueDeleteRequest request);

        /// <summary>Rates a closed issue; false when the server refused or gave no answer.</summary>
        Task<bool> SendFeedbackIssue(IssueFeedbackRequest request);
    }
}
