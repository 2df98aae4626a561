/*
 * Shows one signal-loss row picked in the signal-loss report. That report's OpenDetail puts the
 * chosen row under "SignalLossItem", and OnNavigatedTo stores it in SelectedSignalLoss for the
 * page to bind.
 */
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels.Report.SignalLoss
{
    /// <summary>The detail of one loss of signal, received as "SignalLossItem".</summary>
    public class SignalLossReportDetailViewModel : ReportBase<ReportRequestBase, ISignalLossService, SignalLossResponse>
    {
        public SignalLossReportDetailViewModel(INavigationService navigationService, IShowHideColumnService showHideColumnService)
            : base(navigationService, showHideColumnService)
        {
            Title = MobileResource.Get("ReportSignalLoss_Label_TitlePageDetail");
        }

        private SignalLossResponse selectedSignalLoss;
        public SignalLossResponse SelectedSignalLoss
        {
            get => selectedSignalLoss;
            set => SetProperty(ref selectedSignalLoss, value);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The key must match SignalLossReportViewModel's DetailParameterKey. If the parameter
            // is absent, SelectedSignalLoss keeps its value, which is null at first. The base call
            // still handles any vehicle or dates passed in.
            if (parameters.TryGetValue("SignalLossItem", out SignalLossResponse item))
            {
                SelectedSignalLoss = item;
            }
        }
    }
}
