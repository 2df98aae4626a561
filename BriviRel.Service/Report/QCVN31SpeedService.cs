/*
 * Sets the QCVN 31 speed address; ReportServiceBase.GetData posts requests there.
 */
using BriviRel.Entities;

namespace BriviRel.Service
{
    public class QCVN31SpeedService : ReportServiceBase<ReportRequestBase, QCVN31SpeedModel>, IQCVN31SpeedService
    {
        public QCVN31SpeedService() : base("api/report/qcvn31speed") { }
    }
}
