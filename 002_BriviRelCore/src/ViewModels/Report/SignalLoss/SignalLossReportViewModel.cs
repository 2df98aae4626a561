using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels.Report.SignalLoss
{
    /// <summary>
    /// The signal-loss report (menu key SignalLossReportPage): the times a vehicle's device sent
    /// nothing in a period, how long, where and in what state; a row's time opens its detail.
    /// </summary>
    public class SignalLossReportViewModel : ReportBase<ReportRequestBase, ISignalLossService, SignalLossResponse>
    {
        public SignalLossReportViewModel(INavigationService navigationService, IShowHideColumnService showHideColumnService)
            : base(navigationService, showHideColumnService)
        {
            Title = MobileResource.Get("ReportSignalLoss_Label_TitlePage");
        }

        /// <summary>The page's name for the detail of a row.</summary>
        public DelegateCommand<object> DetailSignalLossCommand => DetailVehicleCommand;

        protected override string DetailPageName => "SignalLossReportDetailPage";

        protected override string DetailParameterKey => "SignalLossItem";
    }
}
