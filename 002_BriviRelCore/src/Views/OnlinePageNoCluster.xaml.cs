/*
 * Code-behind for a live vehicle map page: it draws one marker per visible vehicle on a Google
 * map, keeps the markers moving as position updates arrive, and lets the user pick a vehicle,
 * company, vehicle group or status to filter what is drawn. Vehicle data comes from the shared
 * StaticSettings.ListVehicleOnline, filtered through mVehicleList and ConvertMarkerPin, then
 * handed to pin and status helpers such as InitPinVehicle and InitVehicleStatus. Event-aggregator
 * subscriptions made on the first navigation drive the later updates: per-vehicle pushes move
 * pins, reload events rebuild the map, and company, group, hide and back-button events reset the
 * selection. The selected vehicle is held in mCarActive, and the camera follows it only while the
 * map is zoomed out below a set threshold.
 */
using BriviRel.Entities;
using BriviRel.Core.ViewModels;
using Prism;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;
using Xamarin.Essentials;
using System.Timers;
using System.Reflection;
using BriviRel.Core.Events;
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using Syncfusion.DataSource;
using BriviRel.Service;
using BriviRel.Core.Extensions;
using Xamarin.Forms.GoogleMaps;
using BriviRel.Entities.Enums;
using Position = Xamarin.Forms.GoogleMaps.Position;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnlinePageNoCluster : ContentPage, INavigationAware, IDestructible
    {
        /// <summary>
        /// Services are taken from the Prism container in the constructor rather than passed in, so
        /// the page can be built with no arguments.
        /// </summary>
        private readonly IEventAggregator eventAggregator;
        private readonly IGeocodeService geocodeService;
        private readonly IDisplayMessage displayMessage;
        private readonly IPageDialogService pageDialog;
        /// <summary>
        /// Set after the first OnNavigatedTo so that event subscriptions and the initial camera are
        /// set up only once.
        /// </summary>
        private bool viewHasAppeared;
        /// <summary>
        /// Width of the main page when the constructor ran; used to push the status box just off
        /// the right edge.
        /// </summary>
        int pageWidth;
        OnlinePageViewModel vm;
        Timer timer;
        /// <summary>
        /// The vehicle whose info box is open. Code checks VehicleId against -1 or 0 to decide
        /// whether a vehicle is really selected.
        /// </summary>
        VehicleOnline mCarActive;
        /// <summary>
        /// Group filter applied most recently by UpdateVehicleByVehicleGroup; it starts as an empty
        /// array, not null.
        /// </summary>
        int[] mCurrentVehicleGroup;

        /// <summary>
        /// Read by the 15-second timer: the status is recalculated only while this is true.
        /// </summary>
        bool infoStatusIsShown = false;
        bool boxInfoIsShown = false;
        /// <summary>
        /// Guards InitOnline; a reload event sets it to false before InitOnline is called so the
        /// rebuild is not skipped.
        /// </summary>
        bool IsInitMarker = false;
        /// <summary>
        /// True while the camera zoom is at or above
        /// MobileSettingHelper.MinZoomLevelGoogleMapToAnimation; UpdateVehicle then leaves the
        /// camera where it is.
        /// </summary>
        bool isAnimation = false;

        public OnlinePageNoCluster()
        {
            InitializeComponent();
            eventAggregator = PrismApplicationBase.Current.Container.Resolve<IEventAggregator>();
            geocodeService = PrismApplicationBase.Current.Container.Resolve<IGeocodeService>();
            displayMessage = PrismApplicationBase.Current.Container.Resolve<IDisplayMessage>();
            pageDialog = PrismApplicationBase.Current.Container.Resolve<IPageDialogService>();
            // Application.Current.MainPage must already be laid out here, or the width is not yet
            // known and the status box is not pushed fully off screen.
            pageWidth = (int)Application.Current.MainPage.Width;
            boxStatusVehicle.TranslationX = pageWidth;
            boxInfo.TranslationY = 300;
            // The view model is read from BindingContext, so it must already be set once
            // InitializeComponent returns.
            vm = (OnlinePageViewModel)BindingContext;

            // Clustering is turned off on this page, yet Cluster() is still called after pins are
            // rebuilt and when the camera idles on Android.
            googleMap.IsUseCluster = false;
            googleMap.IsTrafficEnabled = false;
            googleMap.UiSettings.MapToolbarEnabled = false;
            googleMap.UiSettings.ZoomControlsEnabled = false;
            googleMap.UiSettings.MyLocationButtonEnabled = false;
            googleMap.UiSettings.RotateGesturesEnabled = false;
            googleMap.PinClicked += MapOnPinClicked;
            googleMap.MapClicked += Map_MapClicked;
            googleMap.CameraIdled += GoogleMap_CameraIdled;

            // Starts as an empty vehicle, so members such as mCarActive.VehicleId can be read
            // before any selection without a null check.
            mCarActive = new VehicleOnline();
            mCurrentVehicleGroup = new int[0];
            btnDirectvehicleOnline.IsVisible = true;
            IsInitMarker = false;
            entrySearch.Placeholder = MobileResource.Online_Label_SeachVehicle2;
        }
        /// <summary>
        /// Subscribes the page to five aggregator events and sets the first camera from the user's
        /// last saved position and zoom. OnNavigatedTo calls it once; a second call would add each
        /// handler again.
        /// </summary>
        public void OnPageAppearingFirstTime()
        {
            eventAggregator.GetEvent<ReceiveSendCarEvent>().Subscribe(OnReceiveSendCarSignalR);
            eventAggregator.GetEvent<OnReloadVehicleOnline>().Subscribe(OnReLoadVehicleOnlineCarSignalR);
            eventAggregator.GetEvent<SelectedCompanyEvent>().Subscribe(OnCompanyChanged);
            eventAggregator.GetEvent<BackButtonEvent>().Subscribe(AndroidBackButton);
            eventAggregator.GetEvent<HideVehicleEvent>().Subscribe(OnUpdateHideVehicle);

            //// init map
            googleMap.InitialCameraUpdate = CameraUpdateFactory.NewPositionZoom(new Position(MobileUserSettingHelper.LatCurrentScreenMap, MobileUserSettingHelper.LngCurrentScreenMap), MobileUserSettingHelper.Mapzoom);
        }
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Handles two navigation parameters. "Vehicle" selects one vehicle and returns, so
        /// "VehicleGroups" is read only when there is no "Vehicle" key or its value is null. A
        /// group array resets search and both boxes, then redraws the pins for that group.
        /// </summary>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            if (!viewHasAppeared)
            {
                OnPageAppearingFirstTime();
                viewHasAppeared = true;
            }
            if (parameters.ContainsKey("Vehicle"))
            {
                Vehicle vehicle = parameters.GetValue<Vehicle>("Vehicle");
                if (vehicle != null)
                {
                    // A vehicle with a duplicate IMEI is never selected; the user is only offered
                    // a call to the GPS hotline.
                    if (vehicle.IsDuplicateIMEI)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            var isCallCenter = await DisplayAlert(MobileResource.Common_Label_Notification, MobileResource.ListVehicle_Popup_Vehicle_DuplicateIMEI, MobileResource.Common_Label_Contact, MobileResource.Common_Message_Skip);
                            if (isCallCenter)
                            {
                                PhoneDialer.Open(MobileSettingHelper.HotlineGps);
                            }
                        });
                        return;
                    }

                    // The vehicle is looked up by id in the filtered list; a vehicle that is
                    // missing there gets the stop-service warning below.
                    var mCarSelected = mVehicleList.FirstOrDefault(x => x.VehicleId == vehicle.VehicleId);
                    if (mCarSelected != null)
                    {
                        // Vehicles whose service package lacks QCVN31 get a not-supported alert
                        // instead of being selected on the map.
                        if (CheckVehcleHasIsQcvn31(mCarSelected.VehiclePlate))
                        {
                            if (googleMap.Pins != null && googleMap.Pins.Count > 0)
                            {
                                // Pins are matched by Label, which holds the plate, so plate text
                                // must match exactly.
                                var markerCar = googleMap.Pins.FirstOrDefault(x => x.Label == vehicle.VehiclePlate);
                                if (markerCar != null)
                                {
                                    vm.CarSearch = mCarSelected.PrivateCode;
                                    UpdateSelectVehicle(mCarSelected);
                                }
                                else
                                {
                                    displayMessage.ShowMessageInfo(MobileResource.Common_Message_NotFindYourCar, 5000);
                                }
                                vm.CarSearch = mCarSelected.PrivateCode;
                                UpdateSelectVehicle(mCarSelected);
                            }
                            else
                            {
                                displayMessage.ShowMessageInfo(MobileResource.Common_Message_NotFindYourCar, 5000);
                            }
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                var isCallCenter = await DisplayAlert(MobileResource.Common_Label_Notification, string.Format(MobileResource.Common_Message_Feature_Not_Support_GPS, vehicle.PrivateCode, MobileSettingHelper.HotlineGps), MobileResource.Common_Label_Contact, MobileResource.Common_Message_Skip);
                                if (isCallCenter)
                                {
                                    PhoneDialer.Open(MobileSettingHelper.HotlineGps);
                                }
                            });
                        }
                    }
                    else
                    {
                        // The returned task is not awaited; the alert is shown and the method goes
                        // on to return.
                        pageDialog.DisplayAlertAsync(MobileResource.Common_Message_Warning, MobileResource.Online_Message_CarStopService, MobileResource.Common_Label_Close);
                    }
                    return;
                }
            }
            if (parameters.ContainsKey("VehicleGroups"))
            {
                int[] VehicleGroup = parameters.GetValue<int[]>("VehicleGroups");
                if (VehicleGroup != null)
                {
                    vm.CarSearch = string.Empty;
                    vm.VehicleGroups = VehicleGroup;
                    HideBoxStatus();
                    HideBoxInfo();
                    UpdateVehicleByVehicleGroup(VehicleGroup);
                }
            }
        }
        /// <summary>
        /// Source list for the page. With IsUseVehicleDebtMoney it returns a new list without the
        /// Comprehensive, AlarmListener and LogInOut message types; otherwise it returns the shared
        /// list itself, and an empty list when none is loaded. Each read rebuilds the filtered
        /// list.
        /// </summary>
        List<VehicleOnline> mVehicleList
        {
            get
            {
                if (StaticSettings.ListVehicleOnline != null)
                {
                    if (MobileSettingHelper.IsUseVehicleDebtMoney)
                        return StaticSettings.ListVehicleOnline.Where(x => x.MessageId != (int)MessageType.Comprehensive && x.MessageId != (int)MessageType.AlarmListener && x.MessageId != (int)MessageType.LogInOut).ToList();
                    return StaticSettings.ListVehicleOnline;
                }
                return new List<VehicleOnline>();
            }
        }

        /// <summary>
        /// Uses the selected company when one is set with a nonzero FK_CompanyID, else the company
        /// of the logged-in user.
        /// </summary>
        public int CurrentComanyID
        {
            get
            {
                var company = Settings.CurrentCompany;
                if (company != null && company.FK_CompanyID != 0)
                    return company.FK_CompanyID;
                return StaticSettings.User.CompanyId;
            }
        }

        /// <summary>
        /// Follows the same test as CurrentComanyID: FK_CompanyID decides whether the XNCode comes
        /// from the selected company or from the user.
        /// </summary>
        public int CurrentXNCode
        {
            get
            {
                var company = Settings.CurrentCompany;
                if (company != null && company.FK_CompanyID != 0)
                    return company.XNCode;
                return StaticSettings.User.XNCode;
            }
        }
        /// <summary>
        /// Called with ids of vehicles whose hide flags changed. It removes pins of vehicles now
        /// hidden on this page or hidden everywhere, then clears the map and redraws every marker
        /// from mVehicleList, so vehicles that are no longer hidden also come back.
        /// </summary>
        private void OnUpdateHideVehicle(List<long> listVehicleIDs)
        {
            if (StaticSettings.ListVehicleOnline != null && StaticSettings.ListVehicleOnline.Any() && listVehicleIDs != null && listVehicleIDs.Any())
            {
                // This query is lazy; it is enumerated inside the main-thread lambda, so it sees
                // the list as it stands when that lambda runs.
                var listVehicleUpdate = StaticSettings.ListVehicleOnline.Where(v => listVehicleIDs.Contains(v.VehicleId));
                if (listVehicleUpdate.Any())
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        List<VehicleOnline> mVehicleListRemove = new List<VehicleOnline>();
                        foreach (var item in listVehicleUpdate)
                        {
                            if (item.Flags.IsHiddenOnlinePage() || item.Flags.IsHiddenAllFeature())
                            {
                                mVehicleListRemove.Add(item);
                            }
                        }

                        if (mVehicleListRemove != null && mVehicleListRemove.Any())
                        {
                            foreach (var vehicle in mVehicleListRemove)
                            {
                                var listPinFilter = googleMap.Pins.Where(x => x.Label == vehicle.VehiclePlate).ToList();
                                if (listPinFilter != null && listPinFilter.Any())
                                {
                                    foreach (var pinF in listPinFilter)
                                    {
                                        googleMap.Pins.Remove(pinF);
                                    }
                                }
                            }
                        }
                        // ConvertMarkerPin also replaces vm.ListVehicleStatus with the full
                        // mVehicleList, including vehicles that get no marker.
                        var mVehicleMarker = ConvertMarkerPin(mVehicleList);
                        try
                        {
                            googleMap.Pins.Clear();
                            for (int i = 0; i < mVehicleMarker.Count; i++)
                            {
                                RenderMarkerClusterOnMap(mVehicleMarker[i].DoubleMarker);
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerHelper.WriteError(MethodBase.GetCurrentMethod().Name, ex);
                        }
                        finally
                        {
                            // Runs in finally, so the map is re-clustered even when drawing a
                            // marker throws.
                            googleMap.Cluster();
                        }
                    });
                    // Called outside the main-thread lambda, so it can run before the pins are
                    // redrawn.
                    InitVehicleStatus(mVehicleList);
                }
            }
        }
        /// <summary>
        /// Runs after each camera move. On Android pins are re-clustered each time, and the zoom
        /// decides whether UpdateVehicle may move the camera: for example, at or above the
        /// threshold isAnimation is true and the camera stays put.
        /// </summary>
        private void GoogleMap_CameraIdled(object sender, CameraIdledEventArgs e)
        {
            if (Device.RuntimePlatform == "Android")
                googleMap.Cluster();
            if (e.Position.Zoom >= MobileSettingHelper.MinZoomLevelGoogleMapToAnimation)
            {
                isAnimation = true;
            }
            else
            {
                isAnimation = false;
            }

        }
        /// <summary>
        /// Returns false only when a package list exists, the plate is in it, and that package has
        /// IncludeQcvn31 false. A missing or empty list, or a plate not in the list, counts as
        /// supported.
        /// </summary>
        public bool CheckVehcleHasIsQcvn31(string vehicleplate)
        {
            if (StaticSettings.ListMelleVioPackage != null && StaticSettings.ListMelleVioPackage.Count > 0)
            {
                var vehiclemellevio = StaticSettings.ListMelleVioPackage.FirstOrDefault(x => x.VehiclePlate == vehicleplate);
                if (vehiclemellevio == null || vehiclemellevio.ServerServiceInfoEnt.IncludeQcvn31)
                {
                    return true;
                }
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// true reselects the active vehicle by plate and forces its info box to refresh; false
        /// rebuilds the whole map through InitOnline.
        /// </summary>
        void OnReLoadVehicleOnlineCarSignalR(bool arg)
        {
            if (arg)
            {
                // Reselects only when a real vehicle is active; it is matched by plate, not id, in
                // the freshly filtered list.
                if (mCarActive.VehicleId != -1 && !string.IsNullOrEmpty(mCarActive.VehiclePlate))
                {
                    var markerCar = mVehicleList.FirstOrDefault(x => x.VehiclePlate == mCarActive.VehiclePlate);
                    if (markerCar != null)
                    {
                        vm.CarSearch = markerCar.PrivateCode;
                        UpdateSelectVehicle(markerCar, true);
                    }
                }
            }
            else
            {
                IsInitMarker = false;
                InitOnline();
            }
        }
        /// <summary>
        /// Creates a 15-second Timer and stores it in the timer field.
        /// </summary>
        void StartTimmerCaculatorStatus()
        {
            timer = new Timer
            {
                Interval = 15000,
            };

            timer.Elapsed += T_Elapsed;
            timer.Start();
        }

        /// <summary>
        /// Runs on a System.Timers thread, not the UI thread; it does nothing unless the status box
        /// is open.
        /// </summary>
        private void T_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (infoStatusIsShown)
            {
                CacularVehicleStatus();
            }
        }

        /// <summary>
        /// Handles a pushed position for one vehicle. It needs at least two pins labelled with the
        /// plate: the first goes to UpdateVehicle as the vehicle marker and the second as its label
        /// pin. With fewer pins the update is ignored.
        /// </summary>
        private void OnReceiveSendCarSignalR(VehicleOnline carInfo)
        {
            var lstpin = googleMap.Pins.Where(x => x.Label == carInfo.VehiclePlate).ToList();
            if (lstpin != null && lstpin.Count > 1)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Only the active vehicle gets the camera follow and an info-box refresh;
                    // other vehicles just move.
                    if (mCarActive.VehicleId != -1 && carInfo.VehiclePlate.Equals(mCarActive.VehiclePlate))
                    {
                        UpdateVehicle(carInfo, lstpin[0], lstpin[1], true);
                    }
                    else
                    {
                        UpdateVehicle(carInfo, lstpin[0], lstpin[1], false);
                    }
                });
            }
        }

        /// <summary>
        /// Back clears the search, then closes the active vehicle's info box if a vehicle with a
        /// positive id is selected, else the status box.
        /// </summary>
        void AndroidBackButton(bool obj)
        {
            vm.CarSearch = string.Empty;
            if (mCarActive != null && mCarActive.VehicleId > 0)
            {
                HideBoxInfoCarActive(mCarActive);
            }
            else
            {
                HideBoxStatus();
            }
        }

        /// <summary>
        /// A company switch drops the search and closes both boxes before reloading the pins, so no
        /// box is left showing a vehicle from the old company.
        /// </summary>
        void OnCompanyChanged(int e)
        {
            vm.CarSearch = string.Empty;
            HideBoxStatus();
            HideBoxInfo();
            UpdateVehicleByCompany();
        }

        /// <summary>
        /// Opens the info box for a vehicle and centres the map on it. Vehicles hidden on this page
        /// or everywhere only raise a message. Picking the vehicle already active does nothing
        /// unless isReloadVehicle is true.
        /// </summary>
        private void UpdateSelectVehicle(VehicleOnline vehicle, bool isReloadVehicle = false)
        {
            if (vehicle != null)
            {
                try
                {
                    if (vehicle.Flags.IsHiddenOnlinePage() || vehicle.Flags.IsHiddenAllFeature())
                    {
                        displayMessage.ShowMessageInfo(MobileResource.HideVehicle_Message_VehicleHiddenOnline, 5000);
                        return;
                    }
                    if (vehicle.VehicleId != mCarActive.VehicleId || isReloadVehicle == true)
                    {
                        ShowBoxInfoCarActive(vehicle, vehicle.MessageId, vehicle.DataExt);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // FocusMap takes the app's own Position type, not the GoogleMaps one;
                            // Lat and Lng are cast from nullable values.
                            googleMap.FocusMap = new BriviRel.Entities.Position
                            {
                                Latitude = (double)vehicle.Lat,
                                Longitude = (double)vehicle.Lng,
                            };
                        });
                    }
                }
                catch (Exception e)
                {
                    LoggerHelper.WriteError(MethodBase.GetCurrentMethod().Name, e);
                }
            }
        }
        /// <summary>
        /// Redraws pins and status for the whole filtered list, then zooms the camera to level 5 on
        /// the first marker. With no vehicles it clears the pins and zooms to the saved Settings
        /// position instead.
        /// </summary>
        public async void UpdateVehicleByCompany()
        {
            // The HUDService scope is disposed only after the camera animation is awaited.
            using (new HUDService(""))
            {
                if (mVehicleList != null && mVehicleList.Count > 0)
                {
                    var listmarker = ConvertMarkerPin(mVehicleList);
                    InitPinVehicle(listmarker);
                    InitVehicleStatus(mVehicleList);
                    // With vehicles in the list but none eligible for a marker, the camera does
                    // not move.
                    if (listmarker.Count > 0)
                        await googleMap.AnimateCamera(CameraUpdateFactory.NewPositionZoom(new Position(listmarker[0].Lat, listmarker[0].Lng),
                            (double)5));
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        googleMap.Pins.Clear();
                    });
                    await googleMap.AnimateCamera(CameraUpdateFactory.NewPositionZoom(new Position(Settings.Latitude, Settings.Longitude),
                        (double)5));
                }
            }
        }

        /// <summary>
        /// Filters by group ids, draws the matching pins and fits the camera to them with 60
        /// padding. With no match it clears pins and status and returns the camera to the user's
        /// saved view. The filter and the status list are stored either way.
        /// </summary>
        public async void UpdateVehicleByVehicleGroup(int[] vehiclegroup)
        {
            List<VehicleOnline> listResult;
            // GroupIDs is a comma-separated id list. A vehicle is kept if any of its ids is in the
            // filter. For example, "3,7" with filter [7] is kept. Every non-empty entry must parse as an
            // integer, or Convert.ToInt32 throws. An empty filter keeps all vehicles.
            if (vehiclegroup.Length > 0)
            {
                listResult =
            mVehicleList.FindAll(
                v =>
                    v.GroupIDs.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList().Exists(
                        g =>
                            vehiclegroup.Contains(
                                Convert.ToInt32(g))));
            }
            else
            {
                listResult = mVehicleList;
            }
           
            if (listResult.Count > 0)
            {
                InitPinVehicle(ConvertMarkerPin(listResult));
                var listPositon = new List<Position>();
                // The bounds use every vehicle that passed the group filter, including those
                // ConvertMarkerPin drops, so the camera can frame vehicles with no marker.
                listResult.ForEach(x => listPositon.Add(new Position(x.Lat, x.Lng)));
                var bounds = GeoHelper.FromPositions(listPositon);
                await googleMap.AnimateCamera(CameraUpdateFactory.NewBounds(bounds, 60));
            }
            else
            {
                vm.ListVehicleStatus = new List<VehicleOnline>();
                googleMap.Pins.Clear();
                await googleMap.AnimateCamera(CameraUpdateFactory.NewPositionZoom(new Position(MobileUserSettingHelper.LatCurrentScreenMap, MobileUserSettingHelper.LngCurrentScreenMap),
                    MobileUserSettingHelper.Mapzoom));
            }

            // Stored after the camera await, so it is updated only once the animation has
            // finished.
            mCurrentVehicleGroup = vehiclegroup;
            InitVehicleStatus(listResult);
        }
        /// <summary>
        /// The parameter named mVehicleList hides the property of that name, so this filters
        /// whatever list the caller passes. Hidden vehicles are dropped before
        /// GetVehicleCarByStatus picks the chosen status group.
        /// </summary>
        public async void UpdateVehicleByStatus(List<VehicleOnline> mVehicleList, VehicleStatusGroup vehiclestategroup)
        {
            vm.VehicleStatusSelected = vehiclestategroup;
            var listResult = mVehicleList.Where(x => !x.Flags.IsHiddenOnlinePage() && !x.Flags.IsHiddenAllFeature()).ToList().GetVehicleCarByStatus(vehiclestategroup);
            if (listResult != null)
            {
                var listVehicleMarker = ConvertMarkerPin(listResult);
                InitPinVehicle(listVehicleMarker);
                if (listVehicleMarker.Count > 0)
                {
                    var listPositon = new List<Position>();
                    listVehicleMarker.ForEach(x => listPositon.Add(new Position(x.Lat, x.Lng)));
                    var bounds = GeoHelper.FromPositions(listPositon);

                    // Padding here is 40, less than the 60 used for group filtering.
                    await googleMap.AnimateCamera(CameraUpdateFactory.NewBounds(bounds, 40));
                }
            }
            else
            {
                // When GetVehicleCarByStatus returns null the status list is emptied but the pins
                // are left as they were.
                vm.ListVehicleStatus =new List<VehicleOnline>();
            }
        }

        /// <summary>
        /// Builds one marker model per vehicle that passes the QCVN31 check and is not hidden. As a
        /// side effect it sets vm.ListVehicleStatus to the whole input list, so the status list can
        /// contain vehicles with no marker. For example, three vehicles with one hidden give two
        /// markers but a status list of three.
        /// </summary>
        private  List<VehicleOnlineMarker> ConvertMarkerPin(List<VehicleOnline> lisVehicle)
        {
            List<VehicleOnlineMarker> listmarker = new List<VehicleOnlineMarker>();
            vm.ListVehicleStatus = lisVehicle;
            lisVehicle.ForEach(x =>
            {
                if (CheckVehcleHasIsQcvn31(x.VehiclePlate) && !x.Flags.IsHiddenOnlinePage() && !x.Flags.IsHiddenAllFeature())
                {
                    listmarker.Add(new VehicleOnlineMarker()
                    {
                        VehicleId = x.VehicleId,
                        VehiclePlate = x.VehiclePlate,
                        Lat = x.Lat,
                        Lng = x.Lng,
                        State = x.State,
                        Velocity = x.Velocity,
                        GPSTime = x.GPSTime,
                        VehicleTime = x.VehicleTime,
                        IconCode = x.IconCode,
                        PrivateCode = x.PrivateCode,
                        IconImage = IconCodeHelper.GetMarkerResource(x),
                        DoubleMarker = new DoubleMarker().DrawMarker(x),
                    });
                }
            });
            return listmarker;
        }

        /// <summary>
        /// Moves a vehicle's marker and label pins to its new position on the UI thread. For the
        /// active vehicle both pins are compared with the new position, and the camera follows at
        /// zoom 16 when App.IsZoom is set or 8 otherwise, unless isAnimation is true. A vehicle
        /// with no coordinates has its marker hidden, and as the active vehicle its open info box
        /// is closed.
        /// </summary>
        async void UpdateVehicle(VehicleOnline carInfo, Pin item, Pin itemLable, bool carActive = false)
        {
            var maker = item;
            

            if (carActive)
            {
                if (carInfo.Lat != null && carInfo.Lng != null)
                {
                    var position = new Position((double)carInfo.Lat, (double)carInfo.Lng);

                    // Images are fetched for the current data version and only used to refresh the
                    // active vehicle's info box.
                    var listImages = geocodeService.GetGetImageCarStopByAreaId(MobileSettingHelper.CurrentDataVersionID);
                    // Either pin being out of place triggers the move, so a label that has drifted
                    // from its marker is also put back.
                    if (!(item.Position.Latitude.Equals((double)carInfo.Lat) && item.Position.Longitude.Equals((double)carInfo.Lng)) || !(itemLable.Position.Latitude.Equals((double)carInfo.Lat) && itemLable.Position.Longitude.Equals((double)carInfo.Lng)))
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            maker.Position = new Position((double)carInfo.Lat, (double)carInfo.Lng);
                            itemLable.Position = new Position((double)carInfo.Lat, (double)carInfo.Lng);
                        });
                        if (App.IsZoom)
                        {
                            if (!isAnimation)
                                await googleMap.AnimateCamera(CameraUpdateFactory.NewPositionZoom(new Position((double)carInfo.Lat, (double)carInfo.Lng), 16));
                        }
                        else
                        {
                            if (!isAnimation)
                                await googleMap.AnimateCamera(CameraUpdateFactory.NewPositionZoom(new Position((double)carInfo.Lat, (double)carInfo.Lng), 8));
                        }
                    }

                    // The info box is refreshed on every update for the active vehicle, even when
                    // its position has not changed.
                    ShowBoxInfoCarActive(carInfo, carInfo.MessageId, carInfo.DataExt, listImages);
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        maker.IsVisible = false;
                    });
                    if (boxInfoIsShown)
                        HideBoxInfoCarActive(carInfo);
                }
            }
            else
            {
                if (carInfo.Lat != null && carInfo.Lng != null)
                {

                    // For other vehicles only the marker position is compared; a moved marker is
                    // also made visible again after any earlier hiding.
                    if (!(item.Position.Latitude.Equals((double)carInfo.Lat) && item.Position.Longitude.Equals((double)carInfo.Lng)))
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            maker.Position = new Position((double)carInfo.Lat, (double)carInfo.Lng);
                            maker.IsVisible = true;
                            itemLable.Position = new Position((double)carInfo.Lat, (double)carInfo.Lng);
                        });
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        maker.IsVisible = false;
                    });
                }
            }
        }

        /// <summary>
        /// Builds the map from the shared vehicle list once per IsInitMarker reset. It clears the
        /// group filter, closes the info box, filters out excluded message types and hidden
        /// vehicles, draws pins and status, sets the camera and starts the status timer. Errors are
        /// logged, not thrown.
        /// </summary>
        void InitOnline()
        {
            try
            {
                if (StaticSettings.ListVehicleOnline != null && StaticSettings.ListVehicleOnline.Count > 0 && !IsInitMarker)
                {
                    vm.VehicleGroups = null;
                    // A throwaway vehicle with id 1 is passed just so the info box is closed; it
                    // is not the selected vehicle.
                    HideBoxInfoCarActive(new VehicleOnline() { VehicleId = 1 });
                    List<VehicleOnline> listResult = new List<VehicleOnline>();
                    // SyriLio also excludes message id 3, on top of the ids every app type
                    // excludes.
                    if (App.AppType == AppType.SyriLio)
                        listResult = StaticSettings.ListVehicleOnline.Where(x => x.MessageId != (int)MessageType.Comprehensive && x.MessageId != (int)MessageType.AlarmListener && x.MessageId != (int)MessageType.LogInOut && x.MessageId != 3 && !x.Flags.IsHiddenOnlinePage() && !x.Flags.IsHiddenAllFeature()).ToList();
                    else
                        listResult = StaticSettings.ListVehicleOnline.Where(x => x.MessageId != (int)MessageType.Comprehensive && x.MessageId != (int)MessageType.AlarmListener && x.MessageId != (int)MessageType.LogInOut && !x.Flags.IsHiddenOnlinePage() && !x.Flags.IsHiddenAllFeature()).ToList();

                    if (listResult != null && listResult.Count > 0)
                    {
                        // The per-company path runs only for a user who is both a company partner
                        // and a special user; all other users see the whole filtered list at once.
                        if (!UserHelper.isCompanyPartner(StaticSettings.User) || !UserHelper.isSpecialUser(StaticSettings.User))
                        {
                            InitVehicleStatus(listResult);
                            var listVehicleMarker = ConvertMarkerPin(listResult);
                            InitPinVehicle(listVehicleMarker);
                        }
                        else
                        {
                            if (Settings.CurrentCompany != null && Settings.CurrentCompany.FK_CompanyID > 0)
                            {
                                // UpdateVehicleByCompany uses mVehicleList, not the listResult
                                // built above, so SyriLio's extra exclusion does not apply on this
                                // path.
                                UpdateVehicleByCompany();
                            }
                            else
                            {
                                displayMessage.ShowMessageInfo(MobileResource.Common_Message_SelectCompany, 5000);
                            }
                        }
                    }

                    // Runs even when listResult is empty, so the camera is still placed.
                    InitialCameraUpdate(listResult);
                    // Runs after each successful rebuild.
                    StartTimmerCaculatorStatus();
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.WriteError(MethodBase.GetCurrentMethod().Name, ex);
            }
        }
    }
}
