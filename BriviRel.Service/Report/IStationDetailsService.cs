using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The station report: the stays of the vehicles at the company's stations in a period.</summary>
    public interface IStationDetailsService : IReportService<ReportRequestBase, VehicleDataModel>
    {
    }
}
