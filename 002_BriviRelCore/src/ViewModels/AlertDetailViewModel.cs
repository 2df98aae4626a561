/*
 * Shows one alert's details. Initialize picks the source, either a passed model that is shown at
 * once and then re-fetched by its ID, or a key that is fetched directly. GetAlertDetail's callback
 * sets AlertDetail and ImageUrls, then decides whether to show the map, and if so chains to
 * GetCurrentLocation, which geocodes the start coordinates and places a single pin. SelectedIndex
 * drives the "current/total" image counter and the photo browser's start page. HandleAlert
 * forwards the current AlertDetail to the handling page.
 */
using BriviRel.Core.GoogleMap.Behaviors;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace BriviRel.Core.ViewModels
{
    #region --- Namespaces ---
    using Position = Xamarin.Forms.GoogleMaps.Position;

    #endregion

    public class AlertDetailViewModel : ViewModelBase
    {

        #region --- Private Properties ---
        private readonly IAlertService _alertService;
        private readonly IGeocodeService _geocodeService;

        #region --- Binding Map---
        public ObservableCollection<Pin> Pins { get; set; } = new ObservableCollection<Pin>();
        /// <summary>
        /// The bound map watches this request, so calling AnimateCamera on it moves the camera from
        /// the view model.
        /// </summary>
        public AnimateCameraRequest AnimateCameraRequest { get; } = new AnimateCameraRequest();

        #endregion


        #endregion

        #region --- Constructor ---
        public AlertDetailViewModel(INavigationService navigationService, IAlertService alertService,
              IGeocodeService geocodeService) : base(navigationService)
        {
            _alertService = alertService;
            Title = MobileResource.AlertDetail_Label_TitlePage;
            HandleAlertCommand = new DelegateCommand(HandleAlert);
            _geocodeService = geocodeService;

            TabImageCommand = new DelegateCommand(TabImage);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // "Alert" wins over "AlertKey". If a non-null model is passed, any key is ignored.
            if (parameters?.ContainsKey("Alert") == true)
            {
                var alert = parameters.GetValue<AlertOnlineDetailModel>("Alert");

                if (alert != null)
                {
                    AlertDetail = alert;
                    // Called without a key, so the fetch uses AlertDetail.PK_AlertDetailID, which
                    // is why AlertDetail is assigned first.
                    GetAlertDetail();
                    return;
                }
            }


            // If neither parameter yields a value, nothing is fetched and AlertDetail stays the
            // empty default model.
            if (parameters?.ContainsKey("AlertKey") == true)
            {
                var key = parameters.GetValue<string>("AlertKey");
                if (key != null)
                {
                    GetAlertDetail(key);
                    return;
                }
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // When a page returns here carrying IsReloadAlert, this page immediately goes back one
            // more step and passes the same flag on.
            if (parameters?.ContainsKey("IsReloadAlert") == true)
            {
                var navigationParams = new NavigationParameters
                {
                    { "IsReloadAlert", true }
                };
                NavigationService.GoBackAsync(navigationParams);
            }
        }

        #endregion

        #region --- Public Properties ---
        /// <summary>
        /// Holds the image counter text, such as "2/5".
        /// </summary>
        private string selectedIndexString;
        public string SelectedIndexString
        {
            get => selectedIndexString;
            set => SetProperty(ref selectedIndexString, value);
        }


        private int selectedIndex;
        public int SelectedIndex
        {
            get => selectedIndex;
            // SetProperty calls OnSelectedIndexChanged only when the value actually changes.
            set => SetProperty(ref selectedIndex, value, OnSelectedIndexChanged);
        }

        private Pin selectedPin;
        public Pin SelectedPin
        {
            get => selectedPin;
            set => SetProperty(ref selectedPin, value);
        }


        private AlertOnlineDetailModel alertDetail = new AlertOnlineDetailModel();

        public AlertOnlineDetailModel AlertDetail
        {
            get => alertDetail;
            set
            {
                SetProperty(ref alertDetail, value);
                // SetProperty notifies only on change, so this extra call also raises the event
                // when the same instance is assigned again.
                RaisePropertyChanged(nameof(AlertDetail));
            }
        }

        private List<string> imageUrls;
        public List<string> ImageUrls
        {
            get => imageUrls;
            set => SetProperty(ref imageUrls, value);
        }

        private bool isShowMap;
        public bool IsShowMap
        {
            get => isShowMap;
            set => SetProperty(ref isShowMap, value);
        }


        public DelegateCommand TabImageCommand { get; private set; }
        public DelegateCommand HandleAlertCommand { get; set; }
        #endregion

        #region --- Private Method ---
        private void OnSelectedIndexChanged()
        {
            // The index is zero-based and the counter is one-based, so index 0 with 3 URLs gives
            // "1/3". This needs ImageUrls, which is set only once a loaded alert has image URLs.
            SelectedIndexString = $"{SelectedIndex + 1}/{ImageUrls.Count}";
        }

        private void TabImage()
        {
            try
            {
                var photos = new List<Photo>();
                foreach (var url in ImageUrls)
                {
                    var photo = new Photo();
                    photo.URL = url;
                    photos.Add(photo);
                }

                // Both platforms open at SelectedIndex with the grid enabled. Only on Android does
                // the action button get a handler, and that handler closes the browser.
                if (Device.RuntimePlatform == Device.Android)
                {
                    new PhotoBrowser
                    {
                        Photos = new List<Photo>(photos),
                        ActionButtonPressed = (index) =>
                        {
                            PhotoBrowser.Close();
                        },
                        StartIndex = SelectedIndex,
                        EnableGrid = true
                    }.Show();
                    return;
                }

                new PhotoBrowser
                {
                    Photos = new List<Photo>(photos),
                    ActionButtonPressed = null,
                    StartIndex = SelectedIndex,
                    EnableGrid = true
                }.Show();
            }
            catch (Exception ex)
            {
                // Any exception is logged under this method's name and not rethrown, so the
                // command does not surface it.
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
            }
        }



        /// <summary>
        /// A non-empty alertKey fetches by key from Firebase. Otherwise the fetch uses the numeric
        /// ID of the AlertDetail already held.
        /// </summary>
        private void GetAlertDetail(string alertKey = null)
        {
            RunOnBackground(async () =>
            {
                if (!string.IsNullOrEmpty(alertKey))
                    return await _alertService.GetAlertDetailFirebase(CurrentComanyID, alertKey, CurrentXNCode);

                return await _alertService.GetAlertDetail((int)AlertDetail.PK_AlertDetailID, CurrentComanyID, CurrentXNCode);
            },
            response =>
            {
                AlertDetail = response;

                // If the response has no image URLs, ImageUrls and the counter keep their previous
                // values.
                if (AlertDetail.ImageUrls != null)
                {
                    ImageUrls = AlertDetail.ImageUrls;
                    SelectedIndexString = $"{SelectedIndex + 1}/{ImageUrls.Count}";
                }

                // The map needs a positive vehicle ID and start coordinates that are non-null and
                // nonzero. For example, latitude 0 with longitude 105 hides the map, and no
                // geocoding is done.
                IsShowMap = AlertDetail.FK_VehicleID > 0 && AlertDetail.StartLatitude != null && AlertDetail.StartLongitude != null &&
                      AlertDetail.StartLatitude != 0 && AlertDetail.StartLongitude != 0;
                if (IsShowMap) GetCurrentLocation();

            });
        }

        private void HandleAlert()
        {
            SafeExecute(async () =>
            {
                // The alert goes under the same "Alert" key that Initialize reads.
                var navigationParams = new NavigationParameters
                {
                    { "Alert", AlertDetail }
                };
                await NavigationService.NavigateAsync("AlertHandlingPage", navigationParams);
            });
        }

        private void GetCurrentLocation()
        {
            RunOnBackground(async () =>
            {
                // The coordinates are sent as strings, and the returned text becomes the pin's
                // Address.
                return await _geocodeService.GetAddressByLatLng(CurrentComanyID, AlertDetail.StartLatitude.ToString(), AlertDetail.StartLongitude.ToString());
            },
            response =>
            {
                // The pin update is delayed 500 ms. Returning false at the end stops the timer, so
                // the callback runs only once.
                Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
                {
                    // Clearing first keeps exactly one pin, so Pins[0] below is always the pin
                    // just added.
                    Pins.Clear();

                    Pins.Add(new Pin()
                    {
                        Type = PinType.Place,
                        Position = new Position((double)AlertDetail.StartLatitude, (double)AlertDetail.StartLongitude),
                        Label = AlertDetail.VehiclePlate,
                        Anchor = new Point(0.5, 0.5),
                        Address = response,
                        Icon = BitmapDescriptorFactory.FromResource("car_blue.png"),
                        IsDraggable = false,
                        Tag = AlertDetail.VehiclePlate
                    });
                    // Centers the camera on the start position at zoom 14 with a 10 ms animation.
                    AnimateCameraRequest.AnimateCamera(CameraUpdateFactory.NewPositionZoom(new Position((double)AlertDetail.StartLatitude, (double)AlertDetail.StartLongitude), 14), TimeSpan.FromMilliseconds(10));
                    // Selecting the new pin marks it as the map's selected pin.
                    SelectedPin = Pins[0];

                    return false;
                });
            });
        }

        #endregion
    }
}
