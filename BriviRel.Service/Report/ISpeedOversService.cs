using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The speeding report: the runs of the vehicles above their speed limit in a period.</summary>
    public interface ISpeedOversService : IReportService<ReportRequestBase, SpeedOversModel>
    {
    }
}
