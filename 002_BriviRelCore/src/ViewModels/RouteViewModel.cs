using System;
using System.Collections.Generic;
using System.Linq;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Navigation;
using Xamarin.Forms.GoogleMaps;
using Position = Xamarin.Forms.GoogleMaps.Position;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The route tab: the way the vehicle chosen in the list ("VehicleOnline") went today, as the
    /// server reports it.
    /// </summary>
    public class RouteViewModel : ViewModelBase
    {
        private readonly IRouteService routeService;

        public RouteViewModel(INavigationService navigationService, IRouteService routeService)
            : base(navigationService)
        {
            this.routeService = routeService;
        }

        private VehicleOnline vehicle;
        public VehicleOnline Vehicle { get => vehicle; set => SetProperty(ref vehicle, value); }

        private DateTime date = DateTime.Today;
        /// <summary>The day of the route.</summary>
        public DateTime Date { get => date; set => SetProperty(ref date, value); }

        private List<Position> route = new List<Position>();
        /// <summary>The vehicle's points of the day, oldest first; the page draws them as a line.</summary>
        public List<Position> Route { get => route; set => SetProperty(ref route, value); }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.TryGetValue("VehicleOnline", out VehicleOnline selected) && selected != null)
            {
                Vehicle = selected;
                Date = DateTime.Today;
                GetRoute();
            }
        }

        private void GetRoute()
        {
            var vehicleId = Vehicle.VehicleId;
            // The default online time of the settings, where the user chose one, is the span up to now.
            var from = Settings.RouteSettingTime > 0 ? DateTime.Now.AddHours(-Settings.RouteSettingTime) : Date;
            var to = Settings.RouteSettingTime > 0 ? DateTime.Now : Date.AddDays(1).AddSeconds(-1);
            RunOnBackground(async () => await routeService.GetHistoryRoute(CurrentComanyID, vehicleId, from, to), points =>
            {
                // An answer for a vehicle chosen before the last one is dropped.
                if (Vehicle?.VehicleId == vehicleId)
                {
                    Route = (points ?? new List<RoutePoint>()).Select(x => new Position(x.Lat, x.Lng)).ToList();
                }
            }, showLoading: true);
        }
    }
}
