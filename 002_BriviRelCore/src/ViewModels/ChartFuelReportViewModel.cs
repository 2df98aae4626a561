using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The fuel chart (menu key ChartFuelReportPage, and the chart links of the fuel reports, which
    /// hand on the vehicle and the period): the litres in the vehicle's tank over the period.
    /// </summary>
    public class ChartFuelReportViewModel : ReportBase<ReportRequestBase, ChartFuelService, ChartFuelModel>
    {
        public ChartFuelReportViewModel(INavigationService navigationService, IShowHideColumnService showHideColumnService)
            : base(navigationService, showHideColumnService)
        {
            Title = MobileResource.Get("ChartFuelReport_Label_TitlePage");
        }

        /// <summary>Opened with a vehicle and a period, the chart draws them at once.</summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey("Vehicle") && parameters.ContainsKey("StartDate"))
            {
                SearchDataCommand.Execute();
            }
        }
    }
}
