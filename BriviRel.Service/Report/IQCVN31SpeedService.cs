using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The QCVN 31 speed report: the speed of every position the vehicles sent in a period.</summary>
    public interface IQCVN31SpeedService : IReportService<ReportRequestBase, QCVN31SpeedModel>
    {
    }
}
