/*
 * Shows one stop picked in the stop report. That report's OpenDetail puts the chosen row under
 * "StopParkingItem", and OnNavigatedTo stores it in SelectedStopParking for the page to bind.
 */
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels.Report.StopParking
{
    /// <summary>The detail of one stop of the stop report, received as "StopParkingItem".</summary>
    public class StopParkingVehicleDetailReportViewModel : ReportBase<ReportRequestBase, IStopParkingService, StopParkingVehicleModel>
    {
        public StopParkingVehicleDetailReportViewModel(INavigationService navigationService, IShowHideColumnService showHideColumnService)
            : base(navigationService, showHideColumnService)
        {
            Title = MobileResource.Get("StopParkingReport_Label_TitlePageDetail");
        }

        private StopParkingVehicleModel selectedStopParking;
        public StopParkingVehicleModel SelectedStopParking
        {
            get => selectedStopParking;
            set => SetProperty(ref selectedStopParking, value);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The key must match StopParkingVehicleReportViewModel's DetailParameterKey. If the
            // parameter is absent, SelectedStopParking keeps its value, which is null at first.
            // The base call first keeps ReportBase's handling of a returned vehicle and dates.
            if (parameters.TryGetValue("StopParkingItem", out StopParkingVehicleModel item))
            {
                SelectedStopParking = item;
            }
        }
    }
}
