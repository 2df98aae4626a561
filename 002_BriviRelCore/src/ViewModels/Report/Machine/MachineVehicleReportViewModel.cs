using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels.Report.Machine
{
    /// <summary>
    /// The engine report (menu key MachineVehicleReport): the runs of a vehicle with the engine on
    /// in a period, how long, the fuel used and where; a row's start opens its detail.
    /// </summary>
    public class MachineVehicleReportViewModel : ReportBase<ReportRequestBase, IMachineVehicleService, MachineVehicleResponse>
    {
        public MachineVehicleReportViewModel(INavigationService navigationService, IShowHideColumnService showHideColumnService)
            : base(navigationService, showHideColumnService)
        {
            Title = MobileResource.Get("ReportMachine_Label_TitlePage");
        }

        /// <summary>The page's name for the detail of a row.</summary>
        public DelegateCommand<object> DetailMachineVehicleCommand => DetailVehicleCommand;

        protected override string DetailPageName => "MachineDetailVehicleReport";

        protected override string DetailParameterKey => "MachineVehicleItem";
    }
}
