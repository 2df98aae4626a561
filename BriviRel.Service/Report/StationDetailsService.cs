/*
 * Sets the station address; the rows come back as VehicleDataModel through
 * ReportServiceBase.GetData.
 */
using BriviRel.Entities;

namespace BriviRel.Service
{
    public class StationDetailsService : ReportServiceBase<ReportRequestBase, VehicleDataModel>, IStationDetailsService
    {
        public StationDetailsService() : base("api/report/stationdetails") { }
    }
}
