using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The fuel chart: the litres in a vehicle's tank over a period.</summary>
    public class ChartFuelService : ReportServiceBase<ReportRequestBase, ChartFuelModel>
    {
        public ChartFuelService() : base("api/report/chartfuel") { }
    }
}
