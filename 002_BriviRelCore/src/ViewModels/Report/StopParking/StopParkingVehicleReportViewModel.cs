using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels.Report.StopParking
{
    /// <summary>
    /// The stop report (menu key StopParkingVehicleReportPage): the stops of a vehicle in a period,
    /// how long, the minutes with the engine and the air conditioner on, the temperature, the
    /// driver and the place; a row's time opens its detail.
    /// </summary>
    public class StopParkingVehicleReportViewModel : ReportBase<ReportRequestBase, IStopParkingService, StopParkingVehicleModel>
    {
        public StopParkingVehicleReportViewModel(INavigationService navigationService, IShowHideColumnService showHideColumnService)
            : base(navigationService, showHideColumnService)
        {
            Title = MobileResource.Get("StopParkingReport_Label_TitlePage");
        }

        protected override string DetailPageName => "StopParkingVehicleDetailReportPage";

        protected override string DetailParameterKey => "StopParkingItem";
    }
}
