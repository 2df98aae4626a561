/*
 * Lets the user pick a delivery point by moving the map until the wanted spot is at its centre,
 * then returns that spot to the previous page. Initialize starts a GPS lookup that, once
 * permission is granted and a fix arrives, shows the phone position and moves the camera there;
 * the locate command does the same on demand. Each camera idle event copies the camera target and
 * zoom into Latitude, Longitude and ZoomLevel, so selection uses the centre where the map last
 * came to rest. IsDispose is set just before going back and stops a late GPS result from moving
 * the camera.
 */
using System;
using BriviRel.Core.GoogleMap.Behaviors;
using BriviRel.Core.Helpers;
using BriviRel.Core.Models;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms.GoogleMaps;

namespace BriviRel.Core.ViewModels
{
    public class SelectDeliveryOnMapViewModel : ViewModelBase
    {
        /// <summary>
        /// Bound to the map so camera moves can be requested from the view model; created once and
        /// never replaced.
        /// </summary>
        public AnimateCameraRequest AnimateCameraRequest { get; } = new AnimateCameraRequest();

        private MapType mapType;
        private double zoomLevel;
        private float latitude;
        private bool isShowPhonePosition;
        private float longitude;
        /// <summary>
        /// Set once a point is chosen; GPS callbacks check it so they leave the camera alone after
        /// the page returns.
        /// </summary>
        private bool isDispose;

        private DeliveryLocationModel SelectedLocation = new DeliveryLocationModel();
        
        public SelectDeliveryOnMapViewModel(INavigationService navigationService) :
            base(navigationService)
        {
            ChangeMapTypeCommand = new DelegateCommand(ChangeMapType);
            GetCurrentLocationCommand = new DelegateCommand(GetCurrentLocation);
            UpdateMapInfoCommand = new DelegateCommand<CameraIdledEventArgs>(UpdateMapInfo);
            SelectDeliveryOnMapCommand = new DelegateCommand(SelectDeliveryOnMap);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            GetGpsLocation();
        }

        #region Properties Binding

        public MapType MapType
        {
            get => mapType;
            set => SetProperty(ref mapType, value);
        }

        public double ZoomLevel
        {
            get => zoomLevel; 
            set => SetProperty(ref zoomLevel, value);
        }

        public float Latitude 
        {
            get => latitude;
            set => SetProperty(ref latitude, value);
        }

        public bool IsShowPhonePosition
        {
            get => isShowPhonePosition;
            set => SetProperty(ref isShowPhonePosition, value);
        }

        public float Longitude
        {
            get => longitude;
            set => SetProperty(ref longitude, value);
        }

        public bool IsDispose
        {
            get => isDispose;
            set => SetProperty(ref isDispose, value);
        }

        #endregion


        #region Commands

        public DelegateCommand ChangeMapTypeCommand { get; private set; }
        public DelegateCommand GetCurrentLocationCommand { get; private set; }
        public DelegateCommand<CameraIdledEventArgs> UpdateMapInfoCommand { get; private set; }
        public DelegateCommand SelectDeliveryOnMapCommand { get; private set; }
        #endregion

        private void ChangeMapType()
        {
            SafeExecute(() =>
            {
                // Only Street switches to Hybrid; any other type becomes Street, and the choice is
                // then saved as its integer value in Settings.
                if (MapType == MapType.Street)
                {
                    MapType = MapType.Hybrid;
                }
                else
                {
                    MapType = MapType.Street;
                }
                Settings.MapType = (int)MapType;
            });
        }

        private void GetGpsLocation()
        {
            RunOnBackground(async () => 
            {
                if (await PermissionHelper.CheckLocationPermissions()) 
                {
                    var result = await LocationHelper.GetGpsLocation();
                    if (result != null)
                    {
                        // The fix arrives off the UI thread, so bound properties and the camera
                        // are updated on the main thread.
                        Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                        {
                            if(!IsDispose)
                            { 
                                // The flag is only ever turned on; once shown, the phone position
                                // stays visible.
                                if (!IsShowPhonePosition)
                                {
                                    IsShowPhonePosition = !IsShowPhonePosition;
                                }
                                AnimateCameraLocation(result.Latitude, result.Longitude);
                            }
                        });
                    }
                }
            });
        }

        private void GetCurrentLocation()
        {
            SafeExecute(async () => 
            {
                if (await PermissionHelper.CheckLocationPermissions()) 
                {
                    var result = await LocationHelper.GetGpsLocation();
                    // Same steps as the startup lookup but started by the user; a null fix or a
                    // page already left leaves the map as it is.
                    if (result != null && !IsDispose)
                    {
                        if (!IsShowPhonePosition)
                        {
                            IsShowPhonePosition = !IsShowPhonePosition;
                        }
                        AnimateCameraLocation(result.Latitude, result.Longitude);
                    }
                }
            });
        }

        private async void AnimateCameraLocation(double lat, double lng)
        {
            if (AnimateCameraRequest != null)
            {
                // Zoom comes from MobileSettingHelper.Mapzoom, not the current ZoomLevel, so each
                // locate resets the zoom.
                await AnimateCameraRequest.AnimateCamera(
                    CameraUpdateFactory.NewPositionZoom(new Position(lat, lng), MobileSettingHelper.Mapzoom));
            }
        }

        private void UpdateMapInfo(CameraIdledEventArgs args)
        {
            // Events without a position are ignored, so the last known centre is kept.
            if (args != null && args.Position != null)
            {
                Latitude = (float)args.Position.Target.Latitude;
                Longitude = (float)args.Position.Target.Longitude;
                ZoomLevel = args.Position.Zoom;
            }
        }

        private void SelectDeliveryOnMap()
        {
            SafeExecute(async () =>
            {
                // Coordinates are the last idle camera centre; if the camera last settled at 10.5,
                // 106.7, those values are returned. Radius is fixed at 100 and
                // IsLandmarkManagement set true, and unlike a company point no PK_LandmarkID is
                // set.
                SelectedLocation = new DeliveryLocationModel()
                {
                    Lat = Latitude,
                    Lng = Longitude,
                    Radius = 100,
                    IsLandmarkManagement = true
                };
                var navigationParams = new NavigationParameters { { "Location", SelectedLocation } };
                // Set before navigating so a GPS lookup still in flight finds the page closed and
                // does not animate the camera.
                IsDispose = true;
                await NavigationService.GoBackAsync(navigationParams);
            });
        }
    }
}
