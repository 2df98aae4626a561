namespace BriviRel.Entities
{
    /// <summary>The fuel-total report's request: the vehicles (none: all the company's) and the period.</summary>
    public class FuelsSummariesTotalRequest : ReportRequestBase
    {
    }
}
