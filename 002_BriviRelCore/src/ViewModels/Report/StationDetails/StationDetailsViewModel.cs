using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels.Report.StationDetails
{
    /// <summary>
    /// The station report (menu key StationDetailsPage): the stays of the company's vehicles (or
    /// of the one picked) at its stations in a period, with the times in and out; a row's links
    /// open the vehicle's route and, for a vehicle with a camera, its video playback.
    /// </summary>
    public class StationDetailsViewModel : ReportBase<ReportRequestBase, IStationDetailsService, VehicleDataModel>
    {
        public StationDetailsViewModel(INavigationService navigationService, IShowHideColumnService showHideColumnService)
            : base(navigationService, showHideColumnService)
        {
            Title = MobileResource.Get("ReportStation_Label_TitlePage");
            PushToViewRouteCommand = new DelegateCommand<object>(rowNumber => SafeExecute(() => ViewRoute(rowNumber)));
            PushToViewVidioCommand = new DelegateCommand<object>(rowNumber => SafeExecute(() => ViewVideo(rowNumber)));
        }

        /// <summary>Opens the route of the row's vehicle (its RowNumber given).</summary>
        public DelegateCommand<object> PushToViewRouteCommand { get; }

        /// <summary>Opens the video playback of the row's vehicle, if it has a camera.</summary>
        public DelegateCommand<object> PushToViewVidioCommand { get; }

        protected override bool IsRequiredVehicle => false;

        private VehicleDataModel Row(object rowNumber) => ListDataSearch.FirstOrDefault(x => Equals(x.RowNumber, rowNumber));

        private async Task ViewRoute(object rowNumber)
        {
            if (Row(rowNumber) is VehicleDataModel row)
            {
                await NavigationService.NavigateAsync("RoutePage", new NavigationParameters
                {
                    { "VehicleOnline", new VehicleOnline { VehicleId = row.VehicleId, PrivateCode = row.PrivateCode, VehiclePlate = row.VehiclePlate } }
                });
            }
        }

        private async Task ViewVideo(object rowNumber)
        {
            if (Row(rowNumber) is VehicleDataModel row && row.IsVideoCam)
            {
                await NavigationService.NavigateAsync("NavigationPage/PlaybackVideoPage", new NavigationParameters
                {
                    { "Vehicle", new CameraLookUpVehicleModel { VehicleId = row.VehicleId, PrivateCode = row.PrivateCode, VehiclePlate = row.VehiclePlate } }
                }, true);
            }
        }
    }
}
