using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The engine report: the runs of the vehicles with the engine on in a period.</summary>
    public interface IMachineVehicleService : IReportService<ReportRequestBase, MachineVehicleResponse>
    {
    }
}
