using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The activity-summary report: each vehicle's day in figures.</summary>
    public interface IActivitySummariesService : IReportService<ReportRequestBase, ActivitySummariesModel>
    {
    }
}
