/*
 * Sets the stop report's address; ReportServiceBase.GetData posts requests there.
 */
using BriviRel.Entities;

namespace BriviRel.Service
{
    public class StopParkingService : ReportServiceBase<ReportRequestBase, StopParkingVehicleModel>, IStopParkingService
    {
        public StopParkingService() : base("api/report/stopparking") { }
    }
}
