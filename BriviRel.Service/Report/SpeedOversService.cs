/*
 * Sets the speeding address; ReportServiceBase.GetData posts requests there.
 */
using BriviRel.Entities;

namespace BriviRel.Service
{
    public class SpeedOversService : ReportServiceBase<ReportRequestBase, SpeedOversModel>, ISpeedOversService
    {
        public SpeedOversService() : base("api/report/speedovers") { }
    }
}
