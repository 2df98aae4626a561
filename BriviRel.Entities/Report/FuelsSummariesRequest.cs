namespace BriviRel.Entities
{
    /// <summary>The fuel-summary report's request: the vehicles and the period.</summary>
    public class FuelsSummariesRequest : ReportRequestBase
    {
    }
}
