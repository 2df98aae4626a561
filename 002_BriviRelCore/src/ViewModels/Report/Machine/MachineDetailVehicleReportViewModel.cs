/*
 * Shows one engine-on run picked in the engine report. That report's OpenDetail puts the chosen
 * row under "MachineVehicleItem", and OnNavigatedTo stores it in SelectMachineDetail for the page
 * to bind.
 */
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels.Report.Machine
{
    /// <summary>The detail of one run of the engine report, received as "MachineVehicleItem".</summary>
    public class MachineDetailVehicleReportViewModel : ReportBase<ReportRequestBase, IMachineVehicleService, MachineVehicleResponse>
    {
        public MachineDetailVehicleReportViewModel(INavigationService navigationService, IShowHideColumnService showHideColumnService)
            : base(navigationService, showHideColumnService)
        {
            Title = MobileResource.Get("ReportMachine_Label_TitlePageDetail");
        }

        private MachineVehicleResponse selectMachineDetail;
        public MachineVehicleResponse SelectMachineDetail
        {
            get => selectMachineDetail;
            set => SetProperty(ref selectMachineDetail, value);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The key must match the list view model's DetailParameterKey. If the parameter is
            // absent, SelectMachineDetail keeps its value, which is null at first. The base call
            // runs first so ReportBase still reads any vehicle or dates passed in.
            if (parameters.TryGetValue("MachineVehicleItem", out MachineVehicleResponse item))
            {
                SelectMachineDetail = item;
            }
        }
    }
}
