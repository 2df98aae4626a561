/*
 * Backs a map screen that finds the route a chosen vehicle drove within one day and shows it with
 * its costs. Two hidden origin and destination pins are created shortly after Initialize.
 * GetDirectionRouteByRoute validates the vehicle and date range and asks the direction service for
 * the route in the background. A non-empty result fills DirectionDetail, computes its totals, fits
 * the camera, reverse-geocodes both ends into pins and labels, draws the line and toll pins, and
 * shows the info panel. Picking a new vehicle or date hides those pins, removes toll pins and
 * clears the line through ResetLocation, while PushDirectionDetail passes the current result to
 * the detail page.
 */
using BriviRel.Core.GoogleMap.Behaviors;
using BriviRel.Core.Helpers;
using BriviRel.Core.Models;
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Utilities;
using BriviRel.Utilities.Enums;
using BriviRel.Utilities.Extensions;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Pin = Xamarin.Forms.GoogleMaps.Pin;
using Position = Xamarin.Forms.GoogleMaps.Position;
using Granularity = BriviRel.Core.Models.Granularity;

namespace BriviRel.Core.ViewModels
{
    public partial class FindByRouteViewModel : ViewModelBase
    {
        #region Services
        private readonly IDirectionService _directionService;
        private readonly IGeocodeService _geocodeService;
        #endregion

        #region Fields
        /// <summary>
        /// Expense types chosen on the detail page; GetDirectionRouteByRoute clears this list
        /// whenever a new route arrives.
        /// </summary>
        private List<ExpensesTypeResponse> ListSelectedExpensesTypes;
        /// <summary>
        /// Time granularity passed to the detail page; a new route resets it to Day.
        /// </summary>
        private Granularity SelectedGranularity;
        private DateTime selectedStartDate;
        private DateTime selectedEndDate;
        /// <summary>
        /// Backing field for DirectionDetail, the last route result whose total fields
        /// CalculateDirectionDetail fills in place.
        /// </summary>
        private DirectionRouteResponse directionDetail;
        public Vehicle selectedVehicle;
        private MapType mapType;
        private ObservableCollection<Pin> pins;
        private string startLocation;
        private string endLocation;
        
        #endregion

        #region Constructors

        /// <summary>
        /// After the base setup, starts the deferred pin creation and the first camera move to the
        /// device location.
        /// </summary>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            InitLocation();
        }

        /// <summary>
        /// Handles two kinds of incoming parameters. A set holding exactly DirectionDetail,
        /// ExpensesType and Granularity, all non-null, restores that state and stops there.
        /// Otherwise a non-null Vehicle becomes the selection, and the old route display is hidden
        /// and cleared. Any other set changes nothing.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey("DirectionDetail"))
            {
                DirectionRouteResponse detailResponse = parameters.GetValue<DirectionRouteResponse>("DirectionDetail");
                if (detailResponse != null)
                {
                    if (parameters.ContainsKey("ExpensesType"))
                    {
                        List<ExpensesTypeResponse> listExpensesType = parameters.GetValue<List<ExpensesTypeResponse>>("ExpensesType");
                        if (listExpensesType != null)
                        {
                            if (parameters.ContainsKey("Granularity"))
                            {
                                Granularity granularity = parameters.GetValue<Granularity>("Granularity");
                                if (granularity != null)
                                {
                                    // The count check means an extra key, such as Vehicle, skips
                                    // the restore and falls through to the vehicle branch.
                                    if (parameters.Count == 3)
                                    {
                                        DirectionDetail = detailResponse;
                                        ListSelectedExpensesTypes = listExpensesType;
                                        SelectedGranularity = granularity;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (parameters.ContainsKey("Vehicle"))
            {
                Vehicle vehicle = parameters.GetValue<Vehicle>("Vehicle");
                if(vehicle != null)
                {
                    SelectedVehicle = vehicle;
                    // Hides the route info panel, because the shown route belonged to the previous
                    // vehicle.
                    EventAggregator.GetEvent<ShowHideDirectionInfoForRouteViewEvent>().Publish(false);
                    ResetLocation();
                }    
            }    
            
        }

        #endregion

        #region Properties
        /// <summary>
        /// Background of the map-type button; ChangeMapType swaps it with ColorMapType.
        /// </summary>
        public Color BackgroundMapType
        {
            get => backgroundMapType;
            set => SetProperty(ref backgroundMapType, value);
        }

        /// <summary>
        /// Target for camera animations, used both for single positions and for fitting a route's
        /// bounds.
        /// </summary>
        public AnimateCameraRequest AnimateCameraRequest { get; }
        public DateTime SelectedStartDate { get => selectedStartDate; set => SetProperty(ref selectedStartDate, value); }
        public DateTime SelectedEndDate { get => selectedEndDate; set => SetProperty(ref selectedEndDate, value); }
        public ObservableCollection<Polyline> Polylines { get; set; }
        public DirectionRouteResponse DirectionDetail { get => directionDetail; set => SetProperty(ref directionDetail, value); }

        public Vehicle SelectedVehicle { get => selectedVehicle; set => SetProperty(ref selectedVehicle, value); }

        public MapType MapType
        {
            get => mapType;
            set => SetProperty(ref mapType, value);
        }

        public ObservableCollection<Pin> Pins
        {
            get => pins;
            set => SetProperty(ref pins, value);
        }


        public string StartLocation
        {
            get => startLocation;
            set => SetProperty(ref startLocation, value);
        }

        public string EndLocation
        {
            get => endLocation;
            set => SetProperty(ref endLocation, value);
        }

        public MoveCameraRequest MoveCameraRequest { get; }
        #endregion

        #region Commands
        /// <summary>
        /// Foreground color of the map-type button, always set to the opposite of
        /// BackgroundMapType.
        /// </summary>
        public Color ColorMapType
        {
            get => colorMapType;
            set => SetProperty(ref colorMapType, value);
        }
        public DelegateCommand GetDirectionRouteByRouteCommand { get; set; }
        public DelegateCommand ChangeMapTypeCommand { get; set; }
        public DelegateCommand GetCurrentLocationCommand { get; set; }
        public DelegateCommand PushDirectionDetailCommand { get; set; }
        public DelegateCommand SelectStartDateCommand { get; set; }
        public DelegateCommand SelectEndDateCommand { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Stores a picked date in the start or end field depending on PickerType, leaving both
        /// unchanged for any other type. It then hides the info panel and clears the map in every
        /// case, so a route drawn for the old dates does not stay on screen.
        /// </summary>
        private void UpdateDate(PickerDateTimeResponse param)
        {
            if (param.PickerType == (int)ComboboxType.StartDate)
            {
                SelectedStartDate = param.Value;
            }
            else if (param.PickerType == (int)ComboboxType.EndDate)
            {
                SelectedEndDate = param.Value;
            }
            EventAggregator.GetEvent<ShowHideDirectionInfoForRouteViewEvent>().Publish(false);
            ResetLocation();
        }
        /// <summary>
        /// Opens the calendar page with the current start date and StartDate as the picker type, so
        /// the chosen value can be routed back through UpdateDate.
        /// </summary>
        private void SelectStartDate()
        {
            SafeExecute(async () =>
            {
                var navigationParams = new NavigationParameters
                {
                    { "DataPicker", SelectedStartDate },
                    {"PickerType",ComboboxType.StartDate }
                };
                await NavigationService.NavigateAsync("SelectDateTimeCalendar", navigationParams);
            });
        }
        /// <summary>
        /// Same as SelectStartDate but for the end date, tagged with EndDate as the picker type.
        /// </summary>
        private void SelectEndDate()
        {
            SafeExecute(async () =>
            {
                var navigationParams = new NavigationParameters
                {
                    { "DataPicker", SelectedEndDate },
                    {"PickerType",ComboboxType.EndDate }
                };
                await NavigationService.NavigateAsync("SelectDateTimeCalendar", navigationParams);
            });
        }
        /// <summary>
        /// Toggles between Street and Hybrid, and any type other than Street goes to Street. Hybrid
        /// gets a white foreground on the primary color, Street the reverse, both read from the
        /// application's resource dictionary.
        /// </summary>
        private void ChangeMapType()
        {
            if (MapType == MapType.Street)
            {
                MapType = MapType.Hybrid;
                ColorMapType = (Color)Xamarin.Forms.Application.Current.Resources["WhiteColor"];
                BackgroundMapType = (Color)Xamarin.Forms.Application.Current.Resources["PrimaryColor"];
            }
            else
            {
                ColorMapType = (Color)Xamarin.Forms.Application.Current.Resources["PrimaryColor"];
                BackgroundMapType = (Color)Xamarin.Forms.Application.Current.Resources["WhiteColor"];
                MapType = MapType.Street;
            }
        }
        /// <summary>
        /// Fetches the GPS position off the UI thread and, only when a position comes back,
        /// animates the camera to it.
        /// </summary>
        private void GetCurrentLocation()
        {
            SafeExecute(() =>
            {
                this.RunOnBackground(
                    async () =>
                    {
                        return await LocationHelper.GetGpsLocation();
                    },
                    (currentLocation) =>
                    {
                        if(currentLocation != null)
                        {
                            AnimateCameraLocation(currentLocation.Latitude, currentLocation.Longitude);
                        }    
                    });
            });
        }
        /// <summary>
        /// Adds the two reusable endpoint pins, hidden and without a position yet. ResetLocation
        /// and the Update*Location methods find them by their Orginal and Destination tags, so
        /// those methods depend on this having run first.
        /// </summary>
        private void InitPin()
        {
            Pins.Add(new BriviRel.Core.Models.Pin()
            {
                Type = PinType.Place,
                Anchor = new Point(0.5, 0.5),
                IsVisible = false,
                Label = string.Empty,
                Icon = BitmapDescriptorFactory.FromResource("ic_start_direction.png"),
                ZIndex = 0,
                Tag = PinTagType.Orginal.GetDescription(),
                IsDraggable = false,
            });

            Pins.Add(new BriviRel.Core.Models.Pin()
            {
                Type = PinType.Place,
                IsVisible = false,
                Anchor = new Point(0.5, 0.5),
                Label = string.Empty,
                Icon = BitmapDescriptorFactory.FromResource("ic_end_direction.png"),
                ZIndex = 0,
                Tag = PinTagType.Destination.GetDescription(),
                IsDraggable = false,
            });
        }
        /// <summary>
        /// Returns false on the first failed check after showing a five-second error. The checks
        /// run in order: a vehicle with nonzero id ("please choose a vehicle"), both dates on the
        /// same calendar day ("only searches within one day are supported"), then start not after
        /// end ("end time must be after start time"). For example, 09:00 to 08:00 on the same day
        /// passes the second check and fails the third.
        /// </summary>
        private bool Validate()
        {
            if (SelectedVehicle.VehicleId == 0)
            {
                DisplayMessage.ShowMessageError("Vui lòng chọn phương tiện", 5000);
                return false;
            }    
            // Compares only the date parts, so any times on the same day pass this check.
            if (SelectedStartDate.Date != SelectedEndDate.Date)
            {
                DisplayMessage.ShowMessageError("Hệ thống chỉ hỗ trợ tìm kiếm trong cùng 1 ngày", 5000);
                return false;
            }
            if (SelectedStartDate > SelectedEndDate)
            {
                DisplayMessage.ShowMessageError("Vui lòng chọn thời gian kết thúc lớn hơn thời gian bắt đầu", 5000);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Device.StartTimer runs InitPin once after 500 ms, because the callback returns false.
        /// The GPS request starts immediately and does not wait for the pins.
        /// </summary>
        private void InitLocation()
        {
            Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
            {
                InitPin();
                return false;
            });
            GetGpsLocation();
        }
        /// <summary>
        /// Async void with no error handling of its own. The camera move is marshalled to the main
        /// thread only when a location is returned.
        /// </summary>
        private async void GetGpsLocation()
        {
            var mylocation = await LocationHelper.GetGpsLocation();
            if (mylocation != null)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    AnimateCameraLocation(mylocation.Latitude, mylocation.Longitude);
                });
            }
        }
        /// <summary>
        /// Adds one pin for the toll point's start and one for its end, each only if that point
        /// exists. Each pin waits for its own reverse-geocoding call, so the two can appear in
        /// either order. The label joins the point name, the returned address and the toll amount
        /// with the đ suffix. The BOT tag is what lets ResetLocation remove these pins later.
        /// </summary>
        private void DrawBOT(TollPoint botLocation)
        {
            if (botLocation.Start != null)
            {
                this.RunOnBackground(async () => {
                    return await _geocodeService.GetAddressByLatLng(CurrentComanyID,botLocation.Start.Geo.Lat.ToString(), botLocation.Start.Geo.Lng.ToString());
                },
                (response) => {
                    Pins.Add(new BriviRel.Core.Models.Pin()
                    {
                        Type = PinType.Place,
                        Label = botLocation.Start.Name + " - " + response + " - " + botLocation.Tolls.ToString()+ " đ",
                        Position = new Position(botLocation.Start.Geo.Lat, botLocation.Start.Geo.Lng),
                        Icon = BitmapDescriptorFactory.FromResource("ic_bot_direction.png"),
                        ZIndex = 0,
                        Tag = PinTagType.BOT.GetDescription(),
                        IsDraggable = false,
                    });
                });
            }
            if (botLocation.End != null)
            {
                this.RunOnBackground(async () => {
                    return await _geocodeService.GetAddressByLatLng(CurrentComanyID,botLocation.End.Geo.Lat.ToString(), botLocation.End.Geo.Lng.ToString());
                },
                (response) => {
                    Pins.Add(new BriviRel.Core.Models.Pin()
                    {
                        Type = PinType.Place,
                        Label = botLocation.End.Name +" - "+ response + " - " + botLocation.Tolls.ToString() + " đ",
                        Position = new Position(botLocation.End.Geo.Lat, botLocation.End.Geo.Lng),
                        Icon = BitmapDescriptorFactory.FromResource("ic_bot_direction.png"),
                        ZIndex = 0,
                        Tag = PinTagType.BOT.GetDescription(),
                        IsDraggable = false,
                    });
                });
            }

        }
        /// <summary>
        /// Returns the map to its empty state without discarding the two endpoint pins, which are
        /// only hidden for reuse. It relies on InitPin having added both tagged pins.
        /// </summary>
        private void ResetLocation()
        {
            var startPin = Pins.FirstOrDefault(x => (string)x.Tag == PinTagType.Orginal.GetDescription());
            var endPin = Pins.FirstOrDefault(x => (string)x.Tag == PinTagType.Destination.GetDescription());
            var listPinBOT = Pins.Where(x => (string)x.Tag == PinTagType.BOT.GetDescription());
            startPin.IsVisible = false;
            endPin.IsVisible = false;
            // Iterates a snapshot, because removing from Pins while enumerating the lazy Where
            // query would break the enumeration.
            foreach (var pin in listPinBOT.ToList())
            {
                Pins.Remove(pin);
            }
            Polylines.Clear();
        }
        /// <summary>
        /// Looks up the destination pin first and reverse-geocodes DirectionDetail.To in the
        /// background. The callback then shows the pin at that point, labels it with the address
        /// and stores the address in EndLocation for PushDirectionDetail.
        /// </summary>
        private void UpdateEndLocation()
        {
            var endPin = Pins.FirstOrDefault(x => (string)x.Tag == PinTagType.Destination.GetDescription());
            this.RunOnBackground(async () => {
                return await _geocodeService.GetAddressByLatLng(CurrentComanyID,DirectionDetail.To.Lat.ToString(), DirectionDetail.To.Lng.ToString());
            },
            (response) => {
                endPin.IsVisible = true;
                endPin.Position = new Position(DirectionDetail.To.Lat, DirectionDetail.To.Lng);
                endPin.Label = response;
                EndLocation =response;
                
            });
        }
        /// <summary>
        /// Mirror of UpdateEndLocation for DirectionDetail.From, filling the origin pin and
        /// StartLocation.
        /// </summary>
        private void UpdateStartLocation()
        {
            var startPin = Pins.FirstOrDefault(x => (string)x.Tag == PinTagType.Orginal.GetDescription());
            this.RunOnBackground(async () => {
                return await _geocodeService.GetAddressByLatLng(CurrentComanyID,DirectionDetail.From.Lat.ToString(), DirectionDetail.From.Lng.ToString());
            },
            (response) => {
                startPin.IsVisible = true;
                startPin.Position = new Position(DirectionDetail.From.Lat, DirectionDetail.From.Lng);
                startPin.Label = response;
                StartLocation = response;
            });
        }
        /// <summary>
        /// Opens the location picker in non-modal, animated navigation, tagged StartLocation so the
        /// picker knows which end is being chosen.
        /// </summary>
        private void SelectStartLocation()
        {
            SafeExecute(async () =>
            {
                var navigationParams = new NavigationParameters
                {
                    { "ComboboxType", ComboboxType.StartLocation },
                };
                await NavigationService.NavigateAsync("SelectLocationPage", navigationParams,useModalNavigation: false,animated:true);
            });
        }
        /// <summary>
        /// Same as SelectStartLocation but tagged EndLocation.
        /// </summary>
        private void SelectEndLocation()
        {
            SafeExecute(async () =>
            {
                var navigationParams = new NavigationParameters
                {
                    { "ComboboxType", ComboboxType.EndLocation },
                };
                await NavigationService.NavigateAsync("SelectLocationPage", navigationParams, useModalNavigation: false, animated: true);
            });
        }
        /// <summary>
        /// Sends the full search state to the detail page: route, expense types, granularity,
        /// vehicle, both dates and both resolved addresses. The addresses are empty until the
        /// geocoding callbacks have finished.
        /// </summary>
        private void PushDirectionDetail()
        {
            SafeExecute(async () =>
            {
                var navigationParams = new NavigationParameters
                {
                    { "DirectionDetail", DirectionDetail },
                    { "ExpensesType", ListSelectedExpensesTypes },
                    { "Granularity", SelectedGranularity },
                    { "Vehicle", SelectedVehicle },
                    { "StartDate", SelectedStartDate },
                    { "EndDate", SelectedEndDate },
                    { "StartLocation", StartLocation },
                    { "EndLocation", EndLocation }
                };
                await NavigationService.NavigateAsync("DirectionDetailForRoutePage", navigationParams, useModalNavigation: false, animated: true);
            });
        }
        /// <summary>
        /// Runs only when Validate passes. It clears the drawn line before the request is sent,
        /// then calls the direction service in the background with a full-screen loading indicator.
        /// The request is built from the vehicle, both dates, and the current company, code and
        /// user.
        /// </summary>
        private void GetDirectionRouteByRoute()
        {
            SafeExecute(() =>
            {
                if (Validate())
                {
                    Polylines.Clear();
                    DirectionRouteByRouteRequest request = new DirectionRouteByRouteRequest()
                    {
                        VehiclePlate = SelectedVehicle.VehiclePlate,
                        VehicleId = SelectedVehicle.VehicleId,
                        XnCode = CurrentXNCode,
                        StartDate = SelectedStartDate,
                        EndDate = SelectedEndDate,
                        CompanyID = CurrentComanyID,
                        UserID = UserInfo.UserId,
                    };
                    this.RunOnBackground
                    (
                        async () =>
                        {
                            return await _directionService.GetListDirectionRouteByRoute(request);
                        },
                        (response) =>
                        {
                            // A null or empty point list is treated as "route not found" and
                            // leaves the previous DirectionDetail in place.
                            if (response.Points != null && response.Points.Count > 0)
                            {
                                DirectionDetail = response;
                                // A new route discards earlier expense selections and resets
                                // granularity to Day before the totals are computed.
                                ListSelectedExpensesTypes.Clear();
                                SelectedGranularity = new Granularity()
                                {
                                    GranularityID = (int)GranularityEnums.Day,
                                    GranularityName = GranularityEnums.Day.GetDescription()
                                };
                                // Totals are computed before the info panel is shown by the last
                                // step of this callback.
                                CalculateDirectionDetail();
                                var listPosition = new List<Position>();
                                foreach (var item in response.Points)
                                {
                                    listPosition.Add(new Position(item.Lat, item.Lng));
                                }    
                                // Fits the camera to the bounding box of every route point with 60
                                // units of padding, so the whole route is in view.
                                var bounds = listPosition.FromPositions();
                                AnimateCameraRequest.AnimateCamera(CameraUpdateFactory.NewBounds(bounds, 60));
                                UpdateStartLocation();
                                UpdateEndLocation();
                                DrawDirectionLine();
                                // Shows the info panel only after DirectionDetail and its totals
                                // are set.
                                EventAggregator.GetEvent<ShowHideDirectionInfoForRouteViewEvent>().Publish(true);
                            }
                            else
                            {
                                DisplayMessage.ShowMessageError("Không tìm thấy tuyến đường", 5000);
                                return;
                            }

                        },fullScreenLoading:true
                    );

                }

            });

        }
        /// <summary>
        /// Fills the derived totals on DirectionDetail in place. Distance is divided by 1000 and
        /// rounded to two places. TotalToll is the number of toll entries, or 0 when there is no
        /// list. When DefaulFuelPrice has a value, fuel is DefaulConstantNorms times that distance,
        /// rounded to two places, and the fuel fee is fuel times the price. Otherwise both are 0.
        /// Example: tolls of 15000 and 20000 give TotalToll 2 and TotalTollFee 35000, and with a
        /// fuel fee of 100000 the TotalFee is 135000.
        /// </summary>
        private void CalculateDirectionDetail()
        {
            DirectionDetail.TotalDistance = Math.Round(DirectionDetail.Distance / 1000, 2);
            DirectionDetail.TotalToll = DirectionDetail.TollList != null ? DirectionDetail.TollList.Count : 0;
            DirectionDetail.TotalFuel = Math.Round(DirectionDetail.DefaulFuelPrice.HasValue ? DirectionDetail.DefaulConstantNorms.Value * DirectionDetail.TotalDistance : 0,2);
            DirectionDetail.TotalFuelFee = DirectionDetail.DefaulFuelPrice.HasValue ? DirectionDetail.TotalFuel * DirectionDetail.DefaulFuelPrice.Value : 0;
            // The count check keeps a null TollList from being read, since TotalToll is 0 in that
            // case.
            DirectionDetail.TotalTollFee = DirectionDetail.TotalToll > 0 ? DirectionDetail.TollList.Select(x => x.Tolls).ToList().Sum() : 0;
            DirectionDetail.TotalFee = DirectionDetail.TotalFuelFee + DirectionDetail.TotalTollFee;
        }
        /// <summary>
        /// Async void, so callers do not wait for the 300 ms animation to finish.
        /// </summary>
        private async void AnimateCameraLocation(double lat, double lng)
        {
            await AnimateCameraRequest.AnimateCamera(CameraUpdateFactory.NewPosition(new Position(lat, lng)), TimeSpan.FromMilliseconds(300));
        }
        /// <summary>
        /// Builds a non-clickable 3-wide polyline through DirectionDetail.Points in order and draws
        /// toll pins for every TollList entry. It adds the finished line to Polylines last. It
        /// reads Points[0], so it needs at least one point, which GetDirectionRouteByRoute checks
        /// before calling it.
        /// </summary>
        private void DrawDirectionLine()
        {

            var polyline = new Polyline() { IsClickable = false, StrokeColor = Color.FromHex("#4285f4"), StrokeWidth = 3, ZIndex = 1 };
            polyline.Positions.Add(new Position(DirectionDetail.Points[0].Lat, DirectionDetail.Points[0].Lng));
            for (int i = 0; i < DirectionDetail.Points.Count; i++)
            {            
                polyline.Positions.Add(new Position(DirectionDetail.Points[i].Lat,DirectionDetail.Points[i].Lng));
            }
            // The null check sits in the loop condition, so a missing toll list just skips drawing
            // toll pins.
            for (int i = 0; DirectionDetail.TollList != null && i < DirectionDetail.TollList.Count; i++)
            {
                DrawBOT(DirectionDetail.TollList[i]);
            }
            Polylines.Add(polyline);
        }
        #endregion
    }
}
