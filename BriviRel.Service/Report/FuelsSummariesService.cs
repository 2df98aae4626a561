using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The fuel-summary report: each vehicle's day in litres.</summary>
    public class FuelsSummariesService : ReportServiceBase<FuelsSummariesRequest, FuelsSummariesModel>
    {
        public FuelsSummariesService() : base("api/report/fuelssummaries") { }
    }
}
