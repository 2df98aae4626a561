/*
 * Sets the signal-loss address; ReportServiceBase.GetData posts requests there.
 */
using BriviRel.Entities;

namespace BriviRel.Service
{
    public class SignalLossService : ReportServiceBase<ReportRequestBase, SignalLossResponse>, ISignalLossService
    {
        public SignalLossService() : base("api/report/signalloss") { }
    }
}
