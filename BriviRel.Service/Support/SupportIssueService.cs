/*
 * Each support and issue call becomes one request to the API through RequestProvider: the two
 * category reads pass their ids in the query string of a GET, and the others POST their request
 * object as the body and read the answer as the declared type. Every call goes through
 * ServiceBase.TryCallAsync, and the class adds no fields of its own, so the methods need no order
 * and share no state between calls.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>Customer support through the API.</summary>
    public class SupportIssueService : ServiceBase, ISupportIssueService
    {
        public Task<List<SupportCategoryResponse>> GetListSupportCategory(int languageId)
        {
            // The language id is written into the query as a plain integer, so 1 asks for the
            // Vietnamese categories and 2 for the others.
            return TryCallAsync(() => RequestProvider.GetAsync<List<SupportCategoryResponse>>($"api/support/categories?languageId={languageId}"));
        }

        public Task<List<SupportDetailResponse>> GetSupportDetail(int supportCategoryId, int languageId)
        {
            // Both the category and the language filter the guidance, so the same category yields
            // different questions for 1 and 2.
            return TryCallAsync(() => RequestProvider.GetAsync<List<SupportDetailResponse>>($"api/support/details?categoryId={supportCategoryId}&languageId={languageId}"));
        }

        public Task<SupportRequestResponse> SendSupportRequest(SupportRequestRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<SupportRequestRequest, SupportRequestResponse>("api/support/request", request));
        }

        public Task<List<IssueFilterResponse>> GetListIssueByFilter(IssueFilterRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<IssueFilterRequest, List<IssueFilterResponse>>("api/issue/filter", request));
        }

        public Task<IssueDetailResponse> GetDetailIssue(IssueDetailRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<IssueDetailRequest, IssueDetailResponse>("api/issue/detail", request));
        }

        public Task<bool> DeleteIssue(IssueDeleteRequest request)
        {
            // The answer body is read directly as a bool, with no wrapper object;
            // SendFeedbackIssue reads its answer the same way.
            return TryCallAsync(() => RequestProvider.PostAsync<IssueDeleteRequest, bool>("api/issue/delete", request));
        }

        public Task<bool> SendFeedbackIssue(IssueFeedbackRequest request)
        {
            return TryCallAsync(() => RequestProvider.PostAsync<IssueFeedbackRequest, bool>("api/issue/feedback", request));
        }
    }
}
