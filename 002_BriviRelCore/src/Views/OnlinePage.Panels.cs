/*
 * Runs the clustered map tab. The constructor resolves the event aggregator and the message
 * service from the Prism container, takes the view model from the binding context, and hands the
 * map, info box and status panel to an OnlineMapPanels that slides them, counts statuses and draws
 * pins. Vehicles come from Shown: Draw counts them, pins them and fits the camera, while hub
 * changes only move pins already drawn. Pin taps and the "Vehicle" navigation parameter select a
 * vehicle into carActive, and a map tap clears it. The subscriptions made on first appearing last
 * until Destroy removes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriviRel.Core.Extensions;
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using BriviRel.Core.ViewModels;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Entities.ModelViews;
using Prism;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.PancakeView;
using Position = Xamarin.Forms.GoogleMaps.Position;

namespace BriviRel.Core.Views
{
    /// <summary>
    /// The map tab with clusters (MobileUserSettingHelper.EnableShowCluster): the views its
    /// InitializeComponent builds, and what they do, as OnlinePageNoCluster does without clusters.
    /// </summary>
    public partial class OnlinePage
    {
        private readonly IEventAggregator eventAggregator;
        private readonly IDisplayMessage displayMessage;
        private readonly OnlinePageViewModel vm;
        private readonly OnlineMapPanels panels;
        private readonly int pageWidth;
        private Map googleMap;
        private Entry entrySearch;
        private StackLayout BoxControls;
        private PancakeView btnDirectvehicleOnline;
        private OnlineCarInfoView boxInfo;
        private Grid boxStatusVehicle;
        private StackLayout gapStack;
        private SfListView lvStatusCar;
        /// <summary>
        /// The vehicle whose info box is open; null when none is, so hub changes then leave the box
        /// alone.
        /// </summary>
        private VehicleOnline carActive;
        /// <summary>
        /// Tracks whether the status panel is slid in, so the filter button can toggle it.
        /// </summary>
        private bool infoStatusIsShown;
        private bool viewHasAppeared;

        public OnlinePage()
        {
            InitializeComponent();
            eventAggregator = PrismApplicationBase.Current.Container.Resolve<IEventAggregator>();
            displayMessage = PrismApplicationBase.Current.Container.Resolve<IDisplayMessage>();
            vm = (OnlinePageViewModel)BindingContext;
            // The width is read once; it is the distance the status panel slides out to the right.
            pageWidth = (int)Application.Current.MainPage.Width;
            // Must follow InitializeComponent, which fills the fields passed here; the panel's
            // constructor also fills the status rows.
            panels = new OnlineMapPanels(googleMap, boxInfo, boxStatusVehicle, lvStatusCar);
            panels.HideBoxStatus(pageWidth);
            panels.HideBoxInfo();
            googleMap.IsUseCluster = true;
            googleMap.UiSettings.MapToolbarEnabled = false;
            googleMap.UiSettings.ZoomControlsEnabled = false;
            googleMap.PinClicked += MapOnPinClicked;
            // A tap on empty map closes both panels, clears the active vehicle and empties the
            // search text.
            googleMap.MapClicked += (s, e) => { HideBoxStatus(); HideBoxInfo(); };
            googleMap.InitialCameraUpdate = CameraUpdateFactory.NewPositionZoom(new Position(MobileUserSettingHelper.LatCurrentScreenMap, MobileUserSettingHelper.LngCurrentScreenMap), MobileUserSettingHelper.Mapzoom);
            entrySearch.Placeholder = MobileResource.Online_Label_SeachVehicle2;
        }

        /// <summary>The vehicles the map shows: not hidden from it, nor stopped for debt (65, 254, 128).</summary>
        private static List<VehicleOnline> Shown => (StaticSettings.ListVehicleOnline ?? new List<VehicleOnline>())
            .Where(x => x.MessageId != (int)MessageType.Comprehensive && x.MessageId != (int)MessageType.AlarmListener && x.MessageId != (int)MessageType.LogInOut && !x.Flags.IsHiddenOnlinePage() && !x.Flags.IsHiddenAllFeature()).ToList();

        /// <summary>The first time the tab is shown it follows the vehicles; it draws them each time they are loaded.</summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The guard keeps repeated appearances from subscribing the handlers twice or
            // redrawing; later redraws come from the reload event.
            if (!viewHasAppeared)
            {
                viewHasAppeared = true;
                eventAggregator.GetEvent<ReceiveSendCarEvent>().Subscribe(OnReceiveSendCarSignalR);
                eventAggregator.GetEvent<OnReloadVehicleOnline>().Subscribe(OnReloadVehicleOnline);
                Draw(Shown);
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>A vehicle picked by the search or the list ("Vehicle"), or groups chosen ("VehicleGroups").</summary>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // A picked vehicle takes precedence: when present, the groups parameter is not read.
            var vehicle = parameters.GetValue<Vehicle>("Vehicle");
            if (vehicle != null)
            {
                // Only vehicles in Shown can be picked, so a vehicle hidden from the map gets the
                // not-found message instead.
                var picked = Shown.FirstOrDefault(x => x.VehicleId == vehicle.VehicleId);
                if (picked != null)
                {
                    Select(picked);
                }
                else
                {
                    displayMessage.ShowMessageInfo(MobileResource.Common_Message_NotFindYourCar, 5000);
                }
                return;
            }
            var groups = parameters.GetValue<int[]>("VehicleGroups");
            if (groups != null)
            {
                vm.VehicleGroups = groups;
                // An empty array keeps every vehicle. GroupIDs is comma-separated, and pieces that
                // do not parse are skipped. For example, "3, 7" matches [7], because int.TryParse
                // allows surrounding spaces. A null GroupIDs splits to one empty piece and matches
                // only the empty array.
                Draw(Shown.Where(x => groups.Length == 0 || (x.GroupIDs ?? string.Empty).Split(',').Any(g => int.TryParse(g, out var id) && groups.Contains(id))).ToList());
            }
        }

        public void Destroy()
        {
            eventAggregator.GetEvent<ReceiveSendCarEvent>().Unsubscribe(OnReceiveSendCarSignalR);
            eventAggregator.GetEvent<OnReloadVehicleOnline>().Unsubscribe(OnReloadVehicleOnline);
        }

        /// <summary>
        /// The flag is not read; each reload redraws every vehicle that Shown returns.
        /// </summary>
        private void OnReloadVehicleOnline(bool loaded) => Draw(Shown);

        /// <summary>Draws the vehicles' pins and counts them by status; the search then offers them.</summary>
        private void Draw(List<VehicleOnline> vehicles)
        {
            vm.ListVehicleStatus = vehicles;
            // Each draw resets the status filter to All, because the pins then show every vehicle
            // given.
            vm.VehicleStatusSelected = VehicleStatusGroup.All;
            panels.InitVehicleStatus(vehicles);
            // InitPinVehicle clears the map's pins first, so this replaces the old pins rather
            // than adding to them.
            panels.InitPinVehicle(vehicles.Select(x => new VehicleOnlineMarker { VehicleId = x.VehicleId, VehiclePlate = x.VehiclePlate, Lat = x.Lat, Lng = x.Lng, DoubleMarker = new DoubleMarker().DrawMarker(x) }).ToList());
            panels.InitialCameraUpdate(vehicles);
        }

        private void Select(VehicleOnline vehicle)
        {
            carActive = vehicle;
            vm.CarSearch = vehicle.PrivateCode;
            // No stop images are passed, so the info box uses the vehicle's marker icon.
            panels.ShowBoxInfo(vehicle, null);
            googleMap.FocusMap = new Entities.Position { Latitude = vehicle.Lat, Longitude = vehicle.Lng };
        }

        /// <summary>A vehicle's change moves its two pins; the active vehicle's info box shows it.</summary>
        private void OnReceiveSendCarSignalR(VehicleOnline carInfo)
        {
            // Both pins of a pair carry the plate as their label, so this moves the car and the
            // plate together. The ToList snapshot is taken before any position changes. A vehicle
            // with no pins on the map moves nothing.
            foreach (var pin in googleMap.Pins.Where(x => x.Label == carInfo.VehiclePlate).ToList())
            {
                pin.Position = new Position(carInfo.Lat, carInfo.Lng);
            }
            if (carActive != null && carActive.VehicleId == carInfo.VehicleId)
            {
                // carActive itself is not replaced; only the box shows the new data, matched by
                // VehicleId.
                panels.ShowBoxInfo(carInfo, null);
            }
        }

        private void MapOnPinClicked(object sender, PinClickedEventArgs e)
        {
            // The lookup searches all of Shown, not the status-filtered pins, and matches the
            // pin's label to a plate.
            var vehicle = OnlineMapPanels.VehicleOfPin(Shown, e.Pin);
            if (vehicle != null)
            {
                // Marked handled only for a known vehicle; other pins keep the map's own click
                // behaviour.
                e.Handled = true;
                Select(vehicle);
            }
        }

        private void HideBoxInfo()
        {
            panels.HideBoxInfo();
            // Clearing this stops hub changes from reopening the info box.
            carActive = null;
            vm.CarSearch = string.Empty;
        }

        private void HideBoxStatus()
        {
            panels.HideBoxStatus(pageWidth);
            infoStatusIsShown = false;
        }

        private void GetMylocation(object sender, EventArgs e) => panels.ShowMyLocation();

        private void FilterStatusCar(object sender, EventArgs e)
        {
            if (infoStatusIsShown)
            {
                HideBoxStatus();
            }
            else
            {
                // Recounts before sliding in, so counts reflect reports that have aged since the
                // last draw.
                panels.ShowBoxStatus();
                infoStatusIsShown = true;
            }
        }

        private void TappedHidenBoxStatus(object sender, EventArgs e) => HideBoxStatus();

        private void SwipeGestureBoxStatus(object sender, SwipedEventArgs e) => HideBoxStatus();

        /// <summary>A status of the summary shows only its vehicles on the map.</summary>
        private void TapStatusVehicel(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (e.ItemData is VehicleStatusViewModel status)
            {
                HideBoxStatus();
                vm.VehicleStatusSelected = (VehicleStatusGroup)status.ID;
                // Filters the list last given to InitVehicleStatus by Draw, so hidden vehicles
                // stay out.
                var vehicles = panels.StatusVehicles.GetVehicleCarByStatus(vm.VehicleStatusSelected);
                vm.ListVehicleStatus = vehicles;
                // Only VehicleId and the marker are set here, and the camera is not moved.
                panels.InitPinVehicle(vehicles.Select(x => new VehicleOnlineMarker { VehicleId = x.VehicleId, DoubleMarker = new DoubleMarker().DrawMarker(x) }).ToList());
            }
        }

        /// <summary>The status list's row: the status row of GroupItemTemplate.</summary>
        private sealed class StatusCarItemTemplate
        {
            internal object[] parentValues;
            internal OnlinePage root;

            /// <summary>
            /// Each row is the content of a new GroupItemTemplate.
            /// </summary>
            internal object LoadDataTemplate() => new GroupItemTemplate().LoadDataTemplate();
        }
    }
}
