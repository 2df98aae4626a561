using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels.Report.SpeedOvers
{
    /// <summary>
    /// The speeding report (menu key SpeedOversReportPage): the runs of a vehicle above its speed
    /// limit in a period, with their time, distance, top speed and addresses; a row's plate opens its detail.
    /// </summary>
    public class SpeedOversReportViewModel : ReportBase<ReportRequestBase, ISpeedOversService, SpeedOversModel>
    {
        public SpeedOversReportViewModel(INavigationService navigationService, IShowHideColumnService showHideColumnService)
            : base(navigationService, showHideColumnService)
        {
            Title = string.Format(MobileResource.Get("SpeedOversReport_Label_TilePage"), App.CurrentUnitName);
        }

        protected override string DetailPageName => "SpeedOversDetailReportPage";

        protected override string DetailParameterKey => "SpeedOversItem";
    }
}
