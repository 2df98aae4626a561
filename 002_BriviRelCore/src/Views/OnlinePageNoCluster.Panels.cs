using System;
using System.Collections.Generic;
using BriviRel.Core.Events;
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Entities.ModelViews;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Position = Xamarin.Forms.GoogleMaps.Position;

namespace BriviRel.Core.Views
{
    /// <summary>The map tab's pins, panels and taps, which the page's other pieces call (OnlineMapPanels does the drawing).</summary>
    public partial class OnlinePageNoCluster
    {
        private OnlineMapPanels panels;

        private OnlineMapPanels Panels => panels ?? (panels = new OnlineMapPanels(googleMap, boxInfo, boxStatusVehicle, lvStatusCar));

        /// <summary>
        /// The first time the tab is shown it follows the vehicles; it draws them at once if they are
        /// loaded, else their load (OnReloadVehicleOnline) does (InitOnline draws only while nothing is drawn).
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            panels = panels ?? new OnlineMapPanels(googleMap, boxInfo, boxStatusVehicle, lvStatusCar);
            if (!viewHasAppeared)
            {
                OnPageAppearingFirstTime();
                viewHasAppeared = true;
            }
            InitOnline();
        }

        public void Destroy()
        {
            timer?.Stop();
            eventAggregator.GetEvent<ReceiveSendCarEvent>().Unsubscribe(OnReceiveSendCarSignalR);
            eventAggregator.GetEvent<OnReloadVehicleOnline>().Unsubscribe(OnReLoadVehicleOnlineCarSignalR);
            eventAggregator.GetEvent<SelectedCompanyEvent>().Unsubscribe(OnCompanyChanged);
            eventAggregator.GetEvent<BackButtonEvent>().Unsubscribe(AndroidBackButton);
            eventAggregator.GetEvent<HideVehicleEvent>().Unsubscribe(OnUpdateHideVehicle);
        }

        private void InitPinVehicle(List<VehicleOnlineMarker> markers)
        {
            Panels.InitPinVehicle(markers);
            IsInitMarker = true;
        }

        private void RenderMarkerClusterOnMap(DoubleMarker marker) => Panels.RenderMarker(marker);

        private void InitVehicleStatus(List<VehicleOnline> vehicles)
        {
            vm.VehicleStatusSelected = VehicleStatusGroup.All;
            Panels.InitVehicleStatus(vehicles);
        }

        private void CacularVehicleStatus() => Panels.CountVehicleStatus();

        private void InitialCameraUpdate(List<VehicleOnline> vehicles) => Panels.InitialCameraUpdate(vehicles);

        private void ShowBoxInfoCarActive(VehicleOnline vehicle, int messageId, string dataExt, List<string> carStopImages = null)
        {
            mCarActive = vehicle;
            Panels.ShowBoxInfo(vehicle, carStopImages);
            boxInfoIsShown = true;
        }

        /// <summary>Lets the vehicle go: the info box slides down and no vehicle is active (-1).</summary>
        private void HideBoxInfoCarActive(VehicleOnline vehicle)
        {
            HideBoxInfo();
            mCarActive = new VehicleOnline { VehicleId = -1 };
            vm.CarSearch = string.Empty;
        }

        private void HideBoxInfo()
        {
            Panels.HideBoxInfo();
            boxInfoIsShown = false;
        }

        private void HideBoxStatus()
        {
            Panels.HideBoxStatus(pageWidth);
            infoStatusIsShown = false;
        }

        /// <summary>A tap on a vehicle's pin picks the vehicle, as the search does.</summary>
        private void MapOnPinClicked(object sender, PinClickedEventArgs e)
        {
            var vehicle = OnlineMapPanels.VehicleOfPin(mVehicleList, e.Pin);
            if (vehicle != null)
            {
                e.Handled = true;
                vm.CarSearch = vehicle.PrivateCode;
                UpdateSelectVehicle(vehicle);
            }
        }

        private void Map_MapClicked(object sender, MapClickedEventArgs e)
        {
            HideBoxStatus();
            if (boxInfoIsShown)
            {
                HideBoxInfoCarActive(mCarActive);
            }
        }

        private void GetMylocation(object sender, EventArgs e) => Panels.ShowMyLocation();

        /// <summary>The filter button shows the status summary, or hides it when shown.</summary>
        private void FilterStatusCar(object sender, EventArgs e)
        {
            if (infoStatusIsShown)
            {
                HideBoxStatus();
            }
            else
            {
                Panels.ShowBoxStatus();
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
                UpdateVehicleByStatus(Panels.StatusVehicles, (VehicleStatusGroup)status.ID);
            }
        }
    }
}
