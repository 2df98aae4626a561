using BriviRel.Entities;

namespace BriviRel.Service
{
    /// <summary>The pour-fuel report: the litres poured into or drained from the tanks.</summary>
    public class PourFuelService : ReportServiceBase<ReportRequestBase, PourFuelModel>
    {
        public PourFuelService() : base("api/report/pourfuel") { }
    }
}
