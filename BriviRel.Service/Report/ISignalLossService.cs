using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The signal-loss report: the times the vehicles' devices sent nothing in a period.</summary>
    public interface ISignalLossService : IReportService<ReportRequestBase, SignalLossResponse>
    {
    }
}
