/*
 * Plans a route between two picked points on a map. SelectLocationPage sends a place back to
 * OnNavigatedTo, which fills in the start or destination, moves its pin, reverse-geocodes a
 * missing address and stores the place among the recent places through the recent-location
 * service. Any change to either end clears the drawn route through ResetRoute.
 * GetDirectionRouteByPoint then asks the direction service, computes the totals, draws the line
 * and the toll pins and shows the info panel. The detail page returns the expense types, vehicle
 * type and granularity, which the next route request uses.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BriviRel.Core.GoogleMap.Behaviors;
using BriviRel.Core.Helpers;
using BriviRel.Core.Models;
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
using Position = Xamarin.Forms.GoogleMaps.Position;
using Granularity = BriviRel.Core.Models.Granularity;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The directions' point search (FindByPointTab): a start and a destination, each chosen in
    /// SelectLocationPage (and kept among the recent places), bookmarked or not; the route between
    /// them drawn with its toll stations, and its totals in the info panel.
    /// </summary>
    public class FindByPointViewModel : ViewModelBase
    {
        private readonly IDirectionService _directionService;
        private readonly IGeocodeService _geocodeService;
        private readonly IRealmBaseService<RecentLocationRealm, RecentLocationResponse> _realmBaseService;
        /// <summary>
        /// Expense types picked on the detail page; they are only passed back to that page and stay
        /// empty until it returns some.
        /// </summary>
        private List<ExpensesTypeResponse> ListSelectedExpensesTypes = new List<ExpensesTypeResponse>();
        /// <summary>
        /// Until the detail page returns a vehicle type, this empty one supplies the BotTypeCode
        /// sent with the route request.
        /// </summary>
        private VehicleTypeResponse SelectedVehicleType = new VehicleTypeResponse();
        /// <summary>
        /// Day granularity is used for route requests until the detail page returns another.
        /// </summary>
        private Granularity SelectedGranularity = new Granularity { GranularityID = (int)GranularityEnums.Day, GranularityName = GranularityEnums.Day.GetDescription() };
        private VehicleAddress selectedStartLocation = new VehicleAddress();
        private VehicleAddress selectedEndLocation = new VehicleAddress();
        private bool isBookmarkStartLocation;
        private bool isBookmarkEndLocation;
        private DirectionRouteResponse directionDetail;
        /// <summary>
        /// The map starts as street view, with the switch drawn in the primary colour on white;
        /// ChangeMapType swaps these.
        /// </summary>
        private MapType mapType = MapType.Street;
        private Color backgroundMapType = Color.White;
        private Color colorMapType = (Color)ConverterValue.ToColorResource("PrimaryColor", Color.Blue);

        public FindByPointViewModel(INavigationService navigationService, IDirectionService directionService, IGeocodeService geocodeService,
            IRealmBaseService<RecentLocationRealm, RecentLocationResponse> realmBaseService) : base(navigationService)
        {
            _directionService = directionService;
            _geocodeService = geocodeService;
            _realmBaseService = realmBaseService;
            SelectStartLocationCommand = new DelegateCommand(() => SelectLocation(ComboboxType.StartLocation));
            SelectEndLocationCommand = new DelegateCommand(() => SelectLocation(ComboboxType.EndLocation));
            ChangeBookmarkStartLocationStatusCommand = new DelegateCommand(() => ChangeBookmarkStatus(true));
            ChangeBookmarkEndLocationStatusCommand = new DelegateCommand(() => ChangeBookmarkStatus(false));
            SwapLocationCommand = new DelegateCommand(SwapLocation);
            GetDirectionRouteByPointCommand = new DelegateCommand(GetDirectionRouteByPoint);
            PushDirectionDetailCommand = new DelegateCommand(PushDirectionDetail);
            ChangeMapTypeCommand = new DelegateCommand(ChangeMapType);
            GetCurrentLocationCommand = new DelegateCommand(GetCurrentLocation);
            // The start and destination pins are made once, hidden, and found later by their tags.
            // SetLocation and SwapLocation look them up with First, so both must stay in Pins;
            // ResetRoute removes only the toll-station pins.
            Pins.Add(new Pin { Type = PinType.Place, IsVisible = false, Label = string.Empty, Icon = BitmapDescriptorFactory.FromResource("ic_start_direction.png"), Tag = PinTagType.Orginal.GetDescription() });
            Pins.Add(new Pin { Type = PinType.Place, IsVisible = false, Label = string.Empty, Icon = BitmapDescriptorFactory.FromResource("ic_end_direction.png"), Tag = PinTagType.Destination.GetDescription() });
        }

        #region Properties
        public AnimateCameraRequest AnimateCameraRequest { get; } = new AnimateCameraRequest();

        public MoveCameraRequest MoveCameraRequest { get; } = new MoveCameraRequest();

        public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();

        public ObservableCollection<Polyline> Polylines { get; } = new ObservableCollection<Polyline>();

        public VehicleAddress SelectedStartLocation { get => selectedStartLocation; set => SetProperty(ref selectedStartLocation, value); }

        public VehicleAddress SelectedEndLocation { get => selectedEndLocation; set => SetProperty(ref selectedEndLocation, value); }

        public bool IsBookmarkStartLocation { get => isBookmarkStartLocation; set => SetProperty(ref isBookmarkStartLocation, value); }

        public bool IsBookmarkEndLocation { get => isBookmarkEndLocation; set => SetProperty(ref isBookmarkEndLocation, value); }

        /// <summary>The route found, with its totals; null until one is.</summary>
        public DirectionRouteResponse DirectionDetail { get => directionDetail; set => SetProperty(ref directionDetail, value); }

        public MapType MapType { get => mapType; set => SetProperty(ref mapType, value); }

        public Color BackgroundMapType { get => backgroundMapType; set => SetProperty(ref backgroundMapType, value); }

        public Color ColorMapType { get => colorMapType; set => SetProperty(ref colorMapType, value); }
        #endregion

        #region Commands
        public DelegateCommand SelectStartLocationCommand { get; }
        public DelegateCommand SelectEndLocationCommand { get; }
        public DelegateCommand ChangeBookmarkStartLocationStatusCommand { get; }
        public DelegateCommand ChangeBookmarkEndLocationStatusCommand { get; }
        public DelegateCommand SwapLocationCommand { get; }
        public DelegateCommand GetDirectionRouteByPointCommand { get; }
        public DelegateCommand PushDirectionDetailCommand { get; }
        public DelegateCommand ChangeMapTypeCommand { get; }
        public DelegateCommand GetCurrentLocationCommand { get; }
        #endregion

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // On opening, the map is centred on the phone's position when one can be had.
            GetCurrentLocation();
        }

        /// <summary>
        /// A place chosen in SelectLocationPage or its pickers ("Location", "ComboboxType",
        /// "IsBookmarkLocation") becomes the start or the destination; the detail page gives back
        /// its route, expenses, vehicle type and granularity.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The point detail gives a vehicle type back; the vehicle route's detail gives none.
            if (parameters.ContainsKey("DirectionDetail") && parameters.ContainsKey("VehicleType"))
            {
                // Each value falls back to the one held when the page sends null. Returning here
                // skips the place handling below.
                DirectionDetail = parameters.GetValue<DirectionRouteResponse>("DirectionDetail") ?? DirectionDetail;
                ListSelectedExpensesTypes = parameters.GetValue<List<ExpensesTypeResponse>>("ExpensesType") ?? ListSelectedExpensesTypes;
                SelectedVehicleType = parameters.GetValue<VehicleTypeResponse>("VehicleType") ?? SelectedVehicleType;
                SelectedGranularity = parameters.GetValue<Granularity>("Granularity") ?? SelectedGranularity;
                return;
            }
            // Navigations carrying no place change nothing.
            var location = parameters.GetValue<VehicleAddress>("Location");
            if (location == null)
            {
                return;
            }
            // Any ComboboxType other than StartLocation sets the destination.
            var isStart = parameters.GetValue<int>("ComboboxType") == ComboboxType.StartLocation;
            var isBookmark = parameters.GetValue<bool>("IsBookmarkLocation");
            // The point and pin are set at once, even before an address is known, so the map
            // responds without waiting for the geocoder.
            SetLocation(isStart, location, isBookmark);
            if (string.IsNullOrEmpty(location.Address))
            {
                // A place with no address is reverse-geocoded from its coordinates. The answer is
                // written into the place, the place is set again so the pin label and shown
                // address update, and only then is it stored among the recent places.
                RunOnBackground(async () => await _geocodeService.GetAddressByLatLng(CurrentComanyID, location.Lat.ToString(), location.Lng.ToString()), address =>
                {
                    location.Address = address;
                    SetLocation(isStart, location, isBookmark);
                    SaveRecentLocation(location);
                });
            }
            else
            {
                // A place that arrives with an address is stored straight away.
                SaveRecentLocation(location);
            }
        }

        private void SetLocation(bool isStart, VehicleAddress location, bool isBookmark)
        {
            // A new object each time, so the address shown is read again.
            var copy = new VehicleAddress { Lat = location.Lat, Lng = location.Lng, Address = location.Address };
            if (isStart)
            {
                SelectedStartLocation = copy;
                IsBookmarkStartLocation = isBookmark;
            }
            else
            {
                SelectedEndLocation = copy;
                IsBookmarkEndLocation = isBookmark;
            }
            // A new end makes any drawn route stale, so the route, its toll pins and the info
            // panel are removed.
            ResetRoute();
            var pin = Pins.First(x => (string)x.Tag == (isStart ? PinTagType.Orginal : PinTagType.Destination).GetDescription());
            pin.Position = new Position(location.Lat, location.Lng);
            // A place without an address gets an empty label rather than null.
            pin.Label = location.Address ?? string.Empty;
            pin.IsVisible = true;
            // The camera glides to the new pin over 300 ms.
            AnimateCameraRequest.AnimateCamera(CameraUpdateFactory.NewPosition(pin.Position), TimeSpan.FromMilliseconds(300));
        }

        /// <summary>Keeps the place among the user's recent places of the company, once.</summary>
        private void SaveRecentLocation(VehicleAddress location)
        {
            // A place counts as known when user, company, latitude and longitude all match
            // exactly. The address is not compared, so the same coordinates are never stored twice
            // under different names.
            var known = _realmBaseService.All().Any(x => x.FK_UserID == UserInfo.UserId && x.CompanyID == CurrentComanyID
                && x.Latitude == location.Lat && x.Longtitude == location.Lng);
            if (!known)
            {
                _realmBaseService.Add(new RecentLocationResponse
                {
                    FK_UserID = UserInfo.UserId,
                    CompanyID = CurrentComanyID,
                    Latitude = location.Lat,
                    Longtitude = location.Lng,
                    AddressName = location.Address
                });
            }
        }

        private void SelectLocation(short comboboxType)
        {
            // The page is told which end is being picked through ComboboxType, the same key
            // OnNavigatedTo reads to place the answer.
            SafeExecute(async () => await NavigationService.NavigateAsync("SelectLocationPage", new NavigationParameters { { "ComboboxType", comboboxType } }));
        }

        /// <summary>Bookmarks the start (or destination) for the user, or takes its bookmark away.</summary>
        private void ChangeBookmarkStatus(bool isStart)
        {
            var location = isStart ? SelectedStartLocation : SelectedEndLocation;
            // An end without an address, such as one never picked, cannot be bookmarked.
            if (string.IsNullOrEmpty(location?.Address))
            {
                return;
            }
            // The current state is read before the call: a bookmarked end is deleted, and any
            // other is added.
            var bookmarked = isStart ? IsBookmarkStartLocation : IsBookmarkEndLocation;
            var bookmark = new BookmarkLocationResponse { FK_UserID = UserInfo.UserId, Latitude = location.Lat, Longtitude = location.Lng, AddressName = location.Address };
            RunOnBackground(async () => bookmarked ? await _directionService.DeleteBookmarkLocation(bookmark) : await _directionService.AddBookmarkLocation(bookmark), done =>
            {
                // The shown state flips only when the service reports success; a failure leaves it
                // as it was.
                if (!done)
                {
                    return;
                }
                if (isStart)
                {
                    IsBookmarkStartLocation = !bookmarked;
                }
                else
                {
                    IsBookmarkEndLocation = !bookmarked;
                }
            });
        }

        private void SwapLocation()
        {
            // Values, bookmark flags, and both pins' position, label and visibility are exchanged.
            // A swap with only a start set therefore leaves only the destination pin showing.
            var start = SelectedStartLocation;
            var isBookmarkStart = IsBookmarkStartLocation;
            SelectedStartLocation = SelectedEndLocation;
            IsBookmarkStartLocation = IsBookmarkEndLocation;
            SelectedEndLocation = start;
            IsBookmarkEndLocation = isBookmarkStart;
            var startPin = Pins.First(x => (string)x.Tag == PinTagType.Orginal.GetDescription());
            var endPin = Pins.First(x => (string)x.Tag == PinTagType.Destination.GetDescription());
            (startPin.Position, endPin.Position) = (endPin.Position, startPin.Position);
            (startPin.Label, endPin.Label) = (endPin.Label, startPin.Label);
            (startPin.IsVisible, endPin.IsVisible) = (endPin.IsVisible, startPin.IsVisible);
            // The route is cleared, not recomputed; the user asks for it again in the new
            // direction.
            ResetRoute();
        }

        /// <summary>Hides the info panel and takes the route and its toll stations off the map.</summary>
        private void ResetRoute()
        {
            // Publishing false hides the info panel. The toll pins are gathered into a list first
            // because Pins cannot change while it is being enumerated.
            EventAggregator.GetEvent<ShowHideDirectionInfoForPointViewEvent>().Publish(false);
            foreach (var pin in Pins.Where(x => (string)x.Tag == PinTagType.BOT.GetDescription()).ToList())
            {
                Pins.Remove(pin);
            }
            // Only the route line goes; the start and destination pins stay on the map.
            Polylines.Clear();
        }

        private void GetDirectionRouteByPoint()
        {
            // Both ends need an address. At first both are empty VehicleAddress objects, so
            // nothing is sent until both are picked.
            if (string.IsNullOrEmpty(SelectedStartLocation.Address) || string.IsNullOrEmpty(SelectedEndLocation.Address))
            {
                DisplayMessage.ShowMessageError("Vui lòng chọn điểm đi và điểm đến", 5000);
                return;
            }
            // The vehicle type's BotTypeCode and the granularity come from the detail page's last
            // answer, or from their defaults.
            var request = new DirectionRouteByPointRequest
            {
                CompanyID = CurrentComanyID,
                From = new GeoPoint { Lat = SelectedStartLocation.Lat, Lng = SelectedStartLocation.Lng },
                To = new GeoPoint { Lat = SelectedEndLocation.Lat, Lng = SelectedEndLocation.Lng },
                BOTTypeCode = SelectedVehicleType.BotTypeCode,
                GranularityType = (GranularityEnums)SelectedGranularity.GranularityID
            };
            // The old route is cleared before the request, so a failed or empty answer leaves the
            // map with no route.
            ResetRoute();
            RunOnBackground(async () => await _directionService.GetListDirectionRouteByPoint(request), response =>
            {
                // An answer with no points counts as no route found, and DirectionDetail keeps its
                // previous value.
                if (response?.Points == null || response.Points.Count == 0)
                {
                    DisplayMessage.ShowMessageError("Không tìm thấy tuyến đường", 5000);
                    return;
                }
                // Totals are filled in before DirectionDetail is set, so the bound panel reads
                // them complete.
                CalculateDirectionDetail(response);
                DirectionDetail = response;
                var polyline = new Polyline { IsClickable = false, StrokeColor = Color.FromHex("#4285f4"), StrokeWidth = 3, ZIndex = 1 };
                foreach (var point in response.Points)
                {
                    polyline.Positions.Add(new Position(point.Lat, point.Lng));
                }
                // Each toll item adds a pin for its start and end gate where present, both
                // labelled with the gate name and the same toll amount. For example, a toll with
                // both gates adds two pins.
                foreach (var toll in response.TollList ?? new List<TollPoint>())
                {
                    foreach (var gate in new[] { toll.Start, toll.End }.Where(x => x != null))
                    {
                        Pins.Add(new Pin
                        {
                            Type = PinType.Place,
                            Label = gate.Name + " - " + toll.Tolls + " đ",
                            Position = new Position(gate.Geo.Lat, gate.Geo.Lng),
                            Icon = BitmapDescriptorFactory.FromResource("ic_bot_direction.png"),
                            Tag = PinTagType.BOT.GetDescription()
                        });
                    }
                }
                Polylines.Add(polyline);
                // The camera fits the whole line with 60 of padding.
                AnimateCameraRequest.AnimateCamera(CameraUpdateFactory.NewBounds(polyline.Positions.FromPositions(), 60));
                // Publishing true shows the info panel only after the route and pins are in place.
                EventAggregator.GetEvent<ShowHideDirectionInfoForPointViewEvent>().Publish(true);
            }, showLoading: true);
        }

        /// <summary>The totals as the vehicle route's screen counts them: km, toll stations, fuel and its cost, tolls, all.</summary>
        private static void CalculateDirectionDetail(DirectionRouteResponse detail)
        {
            // Example: Distance 15678 gives 15.68. A norm of 0.1 then gives 1.568 fuel, rounded to
            // 1.57, and a price of 20000 makes a fuel fee of 31400. Two tolls of 15000 and 25000
            // give a toll fee of 40000, for a total of 71400.
            detail.TotalDistance = Math.Round(detail.Distance / 1000, 2);
            // TotalToll counts toll items, not gates, and is 0 when there is no list.
            detail.TotalToll = detail.TollList != null ? detail.TollList.Count : 0;
            // A missing norm or price gives zero fuel or a zero fuel fee instead of failing.
            detail.TotalFuel = Math.Round(detail.DefaulConstantNorms.HasValue ? detail.DefaulConstantNorms.Value * detail.TotalDistance : 0, 2);
            detail.TotalFuelFee = detail.DefaulFuelPrice.HasValue ? detail.TotalFuel * detail.DefaulFuelPrice.Value : 0;
            // The count check also covers a null list, since TotalToll is then 0.
            detail.TotalTollFee = detail.TotalToll > 0 ? detail.TollList.Sum(x => x.Tolls) : 0;
            detail.TotalFee = detail.TotalFuelFee + detail.TotalTollFee;
        }

        private void PushDirectionDetail()
        {
            // The expense types, vehicle type and granularity go along so the detail page can
            // start from them. OnNavigatedTo takes them back when it receives DirectionDetail
            // together with VehicleType.
            SafeExecute(async () => await NavigationService.NavigateAsync("DirectionDetailForPointPage", new NavigationParameters
            {
                { "DirectionDetail", DirectionDetail },
                { "ExpensesType", ListSelectedExpensesTypes },
                { "StartLocation", SelectedStartLocation.Address },
                { "EndLocation", SelectedEndLocation.Address },
                { "VehicleType", SelectedVehicleType },
                { "Granularity", SelectedGranularity }
            }));
        }

        private void ChangeMapType()
        {
            // Each press toggles between street and hybrid and swaps the switch's two colours; the
            // primary colour falls back to blue when the resource is missing.
            if (MapType == MapType.Street)
            {
                MapType = MapType.Hybrid;
                ColorMapType = Color.White;
                BackgroundMapType = (Color)ConverterValue.ToColorResource("PrimaryColor", Color.Blue);
            }
            else
            {
                MapType = MapType.Street;
                ColorMapType = (Color)ConverterValue.ToColorResource("PrimaryColor", Color.Blue);
                BackgroundMapType = Color.White;
            }
        }

        private void GetCurrentLocation()
        {
            RunOnBackground(async () => await LocationHelper.GetGpsLocation(), location =>
            {
                // Without a position the camera stays where it is.
                if (location != null)
                {
                    AnimateCameraRequest.AnimateCamera(CameraUpdateFactory.NewPosition(new Position(location.Latitude, location.Longitude)), TimeSpan.FromMilliseconds(300));
                }
            });
        }
    }
}
