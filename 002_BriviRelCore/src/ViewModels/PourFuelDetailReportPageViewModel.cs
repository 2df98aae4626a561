/*
 * Shows one pour or drain record handed over in navigation and opens the vehicle's fuel chart for
 * that day. The record arrives in OnNavigatedTo, and the chart command reads it.
 */
using System.Threading.Tasks;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>The detail of one pour or drain, received as "SelectedPourFuel"; its link opens the vehicle's fuel chart around it.</summary>
    public class PourFuelDetailReportPageViewModel : ReportBase<ReportRequestBase, PourFuelService, PourFuelModel>
    {
        public PourFuelDetailReportPageViewModel(INavigationService navigationService, IShowHideColumnService showHideColumnService)
            : base(navigationService, showHideColumnService)
        {
            Title = MobileResource.Get("PourFuelReport_Label_TitlePageDetail");
            // The chart's navigation runs inside SafeExecute.
            ChartFuelCommand = new DelegateCommand(() => SafeExecute(OpenChart));
        }

        public DelegateCommand ChartFuelCommand { get; }

        private PourFuelModel selectedPourFuel;
        public PourFuelModel SelectedPourFuel
        {
            get => selectedPourFuel;
            set => SetProperty(ref selectedPourFuel, value);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Without the parameter, SelectedPourFuel stays as it was.
            if (parameters.TryGetValue("SelectedPourFuel", out PourFuelModel item))
            {
                SelectedPourFuel = item;
            }
        }

        /// <summary>The chart of the vehicle on the day of the pour.</summary>
        private async Task OpenChart()
        {
            // Nothing opens until a record has arrived.
            if (SelectedPourFuel == null)
            {
                return;
            }
            // The range covers the pour's whole day. A pour at 14:30 on the 5th gives 00:00 to
            // 23:59 on the 5th. The vehicle is rebuilt from the record's three fields.
            await NavigationService.NavigateAsync("ChartFuelReportPage", new NavigationParameters
            {
                { "Vehicle", new Vehicle { VehicleId = SelectedPourFuel.VehicleId, PrivateCode = SelectedPourFuel.PrivateCode, VehiclePlate = SelectedPourFuel.VehiclePlate } },
                { "StartDate", SelectedPourFuel.StartTime.Date },
                { "EndDate", SelectedPourFuel.StartTime.Date.AddDays(1).AddMinutes(-1) }
            });
        }
    }
}
