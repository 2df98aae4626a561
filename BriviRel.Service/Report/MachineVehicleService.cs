/*
 * Sets the engine report's address; ReportServiceBase.GetData posts requests there.
 */
using BriviRel.Entities;

namespace BriviRel.Service
{
    public class MachineVehicleService : ReportServiceBase<ReportRequestBase, MachineVehicleResponse>, IMachineVehicleService
    {
        public MachineVehicleService() : base("api/report/machine") { }
    }
}
