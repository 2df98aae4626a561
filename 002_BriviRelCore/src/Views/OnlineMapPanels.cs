using System.Collections.Generic;
using System.Linq;
using BriviRel.Core.Extensions;
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Entities.ModelViews;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Position = Xamarin.Forms.GoogleMaps.Position;

namespace BriviRel.Core.Views
{
    /// <summary>
    /// What the two map tabs (OnlinePage, OnlinePageNoCluster) do alike with their views: the
    /// vehicles' pins, the status summary that slides in from the right and the info box that
    /// slides up.
    /// </summary>
    internal class OnlineMapPanels
    {
        private readonly Map map;
        private readonly OnlineCarInfoView boxInfo;
        private readonly View boxStatusVehicle;
        private readonly SfListView lvStatusCar;
        private List<VehicleOnline> statusVehicles = new List<VehicleOnline>();

        public OnlineMapPanels(Map map, OnlineCarInfoView boxInfo, View boxStatusVehicle, SfListView lvStatusCar)
        {
            this.map = map;
            this.boxInfo = boxInfo;
            this.boxStatusVehicle = boxStatusVehicle;
            this.lvStatusCar = lvStatusCar;
            // The rows are made once, here on the page's thread; the vehicles' loads (on the
            // thread of their reply) only count into them.
            var statuses = CompanyConfigurationHelper.UseNewSummaryIconOnline ? new VehicleStatusHelper().DictVehicleStatusNew : new VehicleStatusHelper().DictVehicleStatus;
            lvStatusCar.ItemsSource = statuses.Values.Where(x => x.IsEnable).ToList();
        }

        /// <summary>Shows the device's place on the map and moves the camera to it.</summary>
        public async void ShowMyLocation()
        {
            var location = await Geolocation.GetLocationAsync();
            if (location != null)
            {
                map.MyLocationEnabled = true;
                await map.AnimateCamera(CameraUpdateFactory.NewPositionZoom(new Position(location.Latitude, location.Longitude), 15));
            }
        }

        /// <summary>The vehicles the status summary counts: the last list given to InitVehicleStatus.</summary>
        public List<VehicleOnline> StatusVehicles => statusVehicles;

        /// <summary>Draws the two pins of each vehicle in place of those shown.</summary>
        public void InitPinVehicle(List<VehicleOnlineMarker> markers)
        {
            map.Pins.Clear();
            markers.ForEach(x => RenderMarker(x.DoubleMarker));
            map.Cluster();
        }

        /// <summary>The car first, then its plate: the pair the hub's changes move.</summary>
        public void RenderMarker(DoubleMarker marker)
        {
            map.Pins.Add(marker.Car);
            map.Pins.Add(marker.Plate);
        }

        /// <summary>The summary of the vehicles by status (the hidden ones not counted), as the vehicle list offers it.</summary>
        public void InitVehicleStatus(List<VehicleOnline> vehicles)
        {
            statusVehicles = vehicles.Where(x => !x.Flags.IsHiddenOnlinePage() && !x.Flags.IsHiddenAllFeature()).ToList();
            CountVehicleStatus();
        }

        /// <summary>Counts the vehicles by status again, as their reports age (a lost signal).</summary>
        public void CountVehicleStatus()
        {
            if (lvStatusCar.ItemsSource is List<VehicleStatusViewModel> items)
            {
                Device.BeginInvokeOnMainThread(() => items.ForEach(x => x.CountCar = statusVehicles.GetCountCarByStatus((VehicleStatusGroup)x.ID)));
            }
        }

        public void ShowBoxStatus()
        {
            CountVehicleStatus();
            boxStatusVehicle.TranslationX = 0;
        }

        /// <summary>Slides the status summary out to the right by the page's width.</summary>
        public void HideBoxStatus(int pageWidth)
        {
            boxStatusVehicle.TranslationX = pageWidth;
        }

        public void ShowBoxInfo(VehicleOnline vehicle, List<string> carStopImages)
        {
            boxInfo.Show(vehicle, carStopImages);
            boxInfo.TranslationY = 0;
        }

        /// <summary>Slides the info box 300 units down, off the map.</summary>
        public void HideBoxInfo()
        {
            boxInfo.TranslationY = 300;
        }

        /// <summary>The vehicle of a tapped pin (both its pins carry its plate).</summary>
        public static VehicleOnline VehicleOfPin(List<VehicleOnline> vehicles, Xamarin.Forms.GoogleMaps.Pin pin)
        {
            return pin == null ? null : vehicles.FirstOrDefault(x => x.VehiclePlate == pin.Label);
        }

        /// <summary>Moves the camera over the vehicles (60 px of padding); with none it stays where the map opened.</summary>
        public void InitialCameraUpdate(List<VehicleOnline> vehicles)
        {
            if (vehicles.Count > 0)
            {
                var bounds = GeoHelper.FromPositions(vehicles.Select(x => new Xamarin.Forms.GoogleMaps.Position(x.Lat, x.Lng)));
                map.MoveCamera(Xamarin.Forms.GoogleMaps.CameraUpdateFactory.NewBounds(bounds, 60));
            }
        }
    }
}
