/*
 * Sets up the route view model: the injected direction and geocode services, empty pin and
 * polyline collections for the map, fresh camera requests, a fixed day granularity, an empty
 * vehicle, a period from today's midnight up to now, street view, and every command. Date picks
 * come back through SelectDateTimeEvent. It is subscribed in the constructor and unsubscribed in
 * OnDestroy, and the two calls must stay paired so a destroyed view model stops receiving picks.
 * Choosing a vehicle opens the lookup limited to the groups already chosen.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BriviRel.Core.GoogleMap.Behaviors;
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Utilities;
using BriviRel.Utilities.Enums;
using BriviRel.Utilities.Extensions;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Pin = Xamarin.Forms.GoogleMaps.Pin;
using Granularity = BriviRel.Core.Models.Granularity;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The directions' vehicle route (FindByRouteTab): a vehicle and a time span of one day, the
    /// route it went drawn with its toll stations, and its totals in the info panel.
    /// </summary>
    public partial class FindByRouteViewModel
    {
        private Color backgroundMapType = Color.White;
        private Color colorMapType;

        public FindByRouteViewModel(INavigationService navigationService, IDirectionService directionService, IGeocodeService geocodeService)
            : base(navigationService)
        {
            _directionService = directionService;
            _geocodeService = geocodeService;
            AnimateCameraRequest = new AnimateCameraRequest();
            MoveCameraRequest = new MoveCameraRequest();
            Pins = new ObservableCollection<Pin>();
            Polylines = new ObservableCollection<Polyline>();
            ListSelectedExpensesTypes = new List<ExpensesTypeResponse>();
            // The granularity is always Day. Its ID is the enum's integer value and its name is
            // the enum's description text.
            SelectedGranularity = new Granularity { GranularityID = (int)GranularityEnums.Day, GranularityName = GranularityEnums.Day.GetDescription() };
            SelectedVehicle = new Vehicle();
            // Today is midnight and Now is the current time, so the span starts as today so far:
            // at 14:30 it runs from 00:00 to 14:30.
            SelectedStartDate = System.DateTime.Today;
            SelectedEndDate = System.DateTime.Now;
            MapType = MapType.Street;
            // ToColorResource's result is cast to Color, so it has to hand back a boxed Color or
            // the cast throws.
            colorMapType = (Color)ConverterValue.ToColorResource("PrimaryColor", Color.Blue);
            GetDirectionRouteByRouteCommand = new DelegateCommand(GetDirectionRouteByRoute);
            ChangeMapTypeCommand = new DelegateCommand(ChangeMapType);
            GetCurrentLocationCommand = new DelegateCommand(GetCurrentLocation);
            PushDirectionDetailCommand = new DelegateCommand(PushDirectionDetail);
            SelectStartDateCommand = new DelegateCommand(SelectStartDate);
            SelectEndDateCommand = new DelegateCommand(SelectEndDate);
            SelectVehicleCommand = new DelegateCommand(SelectVehicle);
            // Paired with the Unsubscribe in OnDestroy; adding another subscription here needs its
            // own unsubscribe there.
            EventAggregator.GetEvent<SelectDateTimeEvent>().Subscribe(UpdateDate);
        }

        /// <summary>Opens the vehicle search among the chosen groups; the vehicle comes back as "Vehicle".</summary>
        public DelegateCommand SelectVehicleCommand { get; set; }

        private void SelectVehicle()
        {
            // The lookup is wrapped in BaseNavigationPage and opened with true as the modal flag,
            // with AllVehicle as its lookup type.
            SafeExecute(async () => await NavigationService.NavigateAsync("BaseNavigationPage/VehicleLookUp", new NavigationParameters
            {
                { "VehicleLookUpType", VehicleLookUpType.AllVehicle },
                { "VehicleGroupsSelected", VehicleGroups }
            }, true));
        }

        /// <summary>
        /// Only removes the date subscription made in the constructor.
        /// </summary>
        public override void OnDestroy()
        {
            EventAggregator.GetEvent<SelectDateTimeEvent>().Unsubscribe(UpdateDate);
        }
    }
}
