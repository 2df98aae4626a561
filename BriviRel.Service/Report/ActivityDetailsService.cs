/*
 * Sets the activity-details address, and ReportServiceBase's GetData posts requests there.
 */
using BriviRel.Entities;

namespace BriviRel.Service
{
    public class ActivityDetailsService : ReportServiceBase<ReportRequestBase, ActivityDetailsModel>, IActivityDetailsService
    {
        public ActivityDetailsService() : base("api/report/activitydetails") { }
    }
}
