using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The fuel-total report: each vehicle's period in litres.</summary>
    public class FuelsSummariesTotalService : ReportServiceBase<FuelsSummariesTotalRequest, FuelsSummariesTotalResponse>
    {
        public FuelsSummariesTotalService() : base("api/report/fuelssummariestotal") { }
    }
}
