using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels.Report.QCVN31Speed
{
    /// <summary>
    /// The QCVN 31 speed report (menu key QCVN31SpeedReportPage): the time and speed of every
    /// position a vehicle sent in a period.
    /// </summary>
    public class QCVN31SpeedReportViewModel : ReportBase<ReportRequestBase, IQCVN31SpeedService, QCVN31SpeedModel>
    {
        public QCVN31SpeedReportViewModel(INavigationService navigationService, IShowHideColumnService showHideColumnService)
            : base(navigationService, showHideColumnService)
        {
            Title = MobileResource.Get("ReportQCVN31Speed_Label_TitlePage");
        }
    }
}
