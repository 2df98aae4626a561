/*
 * Sets the activity-summaries address, and ReportServiceBase's GetData posts each request there.
 */
using BriviRel.Entities;

namespace BriviRel.Service
{
    public class ActivitySummariesService : ReportServiceBase<ReportRequestBase, ActivitySummariesModel>, IActivitySummariesService
    {
        public ActivitySummariesService() : base("api/report/activitysummaries") { }
    }
}
