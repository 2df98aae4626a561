using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The activity-details report: the trips of the vehicles in a period.</summary>
    public interface IActivityDetailsService : IReportService<ReportRequestBase, ActivityDetailsModel>
    {
    }
}
