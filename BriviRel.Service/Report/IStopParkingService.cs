using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The stop report: the stops of the vehicles in a period.</summary>
    public interface IStopParkingService : IReportService<ReportRequestBase, StopParkingVehicleModel>
    {
    }
}
