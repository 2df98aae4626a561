/*
 * Shows one speeding run picked in the speeding report. That report's OpenDetail puts the chosen
 * row under "SpeedOversItem", and OnNavigatedTo stores it in SelectedSpeedOvers for the page to
 * bind.
 */
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels.Report.SpeedOvers
{
    /// <summary>The detail of one run of the speeding report, received as "SpeedOversItem".</summary>
    public class SpeedOversDetailReportViewModel : ReportBase<ReportRequestBase, ISpeedOversService, SpeedOversModel>
    {
        public SpeedOversDetailReportViewModel(INavigationService navigationService, IShowHideColumnService showHideColumnService)
            : base(navigationService, showHideColumnService)
        {
            Title = MobileResource.Get("SpeedOversReport_Label_TitlePageDetail");
        }

        private SpeedOversModel selectedSpeedOvers;
        public SpeedOversModel SelectedSpeedOvers
        {
            get => selectedSpeedOvers;
            set => SetProperty(ref selectedSpeedOvers, value);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The key must match SpeedOversReportViewModel's DetailParameterKey. If the parameter
            // is absent, SelectedSpeedOvers keeps its value, which is null at first. The base call
            // still handles any vehicle or dates passed in.
            if (parameters.TryGetValue("SpeedOversItem", out SpeedOversModel item))
            {
                SelectedSpeedOvers = item;
            }
        }
    }
}
