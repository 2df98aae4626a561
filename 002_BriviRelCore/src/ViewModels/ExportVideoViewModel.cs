/*
 * Guides the export of a vehicle camera's recordings. A vehicle arriving as "Vehicle" resets the
 * shown Wi-Fi state and loads the camera's hotspot in the background, and SetHotspot asks the
 * service to turn the hotspot on. Both answers pass through ShowDevice to fill WifiName,
 * WifiPassword and IsHotspotOn. Both calls build their request with DeviceRequest from the current
 * Vehicle, which must be set first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Essentials;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The guide to export a camera's recordings over the device's own Wi-Fi: the vehicle picked,
    /// the Wi-Fi's name and password, the button that opens it and the device's export page.
    /// </summary>
    public class ExportVideoViewModel : ViewModelBase
    {
        /// <summary>The device's export page, reached once the phone is on the device's Wi-Fi.</summary>
        private const string DeviceExportAddress = "http://192.168.43.1:8080";

        private readonly IStreamCameraService streamCameraService;

        public ExportVideoViewModel(INavigationService navigationService, IStreamCameraService streamCameraService) : base(navigationService)
        {
            this.streamCameraService = streamCameraService;
            // The chosen vehicle comes back from the lookup as the "Vehicle" navigation parameter
            // handled by OnNavigatedTo.
            SelectVehicleCameraCommand = new DelegateCommand(() => SafeExecute(async () => await NavigationService.NavigateAsync("BaseNavigationPage/VehicleCameraLookup", null, true, true)));
            SetHostspotCommand = new DelegateCommand(SetHotspot);
            // Launcher hands the export page's address to the system's default browser.
            GotoLinkExportCommand = new DelegateCommand(() => SafeExecute(async () => await Launcher.OpenAsync(new Uri(DeviceExportAddress))));
            GotoLinkHelpCommand = new DelegateCommand(() => SafeExecute(async () => await NavigationService.NavigateAsync("NavigationPage/HelperPage", null, true)));
        }

        public ICommand SelectVehicleCameraCommand { get; }

        public ICommand SetHostspotCommand { get; }

        public ICommand GotoLinkExportCommand { get; }

        public ICommand GotoLinkHelpCommand { get; }

        private CameraLookUpVehicleModel vehicle;
        public CameraLookUpVehicleModel Vehicle { get => vehicle; set => SetProperty(ref vehicle, value); }

        private string wifiName;
        public string WifiName { get => wifiName; set => SetProperty(ref wifiName, value); }

        private string wifiPassword;
        public string WifiPassword { get => wifiPassword; set => SetProperty(ref wifiPassword, value); }

        private bool isHotspotOn;
        /// <summary>The device said its Wi-Fi is on.</summary>
        public bool IsHotspotOn { get => isHotspotOn; set => SetProperty(ref isHotspotOn, value); }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The vehicle the list or the camera lookup hands on; its camera gives the Wi-Fi.
            if (parameters.TryGetValue("Vehicle", out CameraLookUpVehicleModel picked) && picked != null)
            {
                Vehicle = picked;
                // The previous vehicle's Wi-Fi details are cleared at once, so they never show
                // next to the new vehicle while its own are loading.
                WifiName = WifiPassword = null;
                IsHotspotOn = false;
                RunOnBackground(async () => await streamCameraService.GetHotspot(DeviceRequest()), ShowDevice);
            }
        }

        /// <summary>
        /// The request picks the device by the vehicle's plate and carries the user name and the
        /// session. It reads Vehicle.VehiclePlate, so callers must have a vehicle first, as
        /// SetHotspot checks.
        /// </summary>
        private StreamDeviceRequest DeviceRequest() => new StreamDeviceRequest
        {
            ConditionType = 2,
            ConditionValues = new List<string> { Vehicle.VehiclePlate },
            Source = 3,
            User = UserInfo?.UserName,
            SessionID = StaticSettings.SessionID
        };

        private void ShowDevice(CameraHotspot device)
        {
            WifiName = device?.WifiName;
            WifiPassword = device?.WifiPassword;
            // A null answer or a null flag reads as off, so a failed lookup shows the hotspot off
            // with empty Wi-Fi details.
            IsHotspotOn = device?.IsHotspotOn == true;
        }

        private void SetHotspot()
        {
            // Without a picked vehicle that has a plate, the user is told to pick one and nothing
            // is sent.
            if (Vehicle == null || string.IsNullOrEmpty(Vehicle.VehiclePlate))
            {
                DisplayMessage.ShowMessageInfo(MobileResource.Common_Message_RequiredVehicle);
                return;
            }
            RunOnBackground(async () => await streamCameraService.SetHotspot(DeviceRequest()), device =>
            {
                ShowDevice(device);
                // Success is judged by the state the device reports after the call, not by the
                // call returning: an answer with the hotspot still off shows the error.
                if (IsHotspotOn)
                {
                    DisplayMessage.ShowMessageSuccess(MobileResource.Get("ExportVideo_Message_HotspotOn"));
                }
                else
                {
                    DisplayMessage.ShowMessageError(MobileResource.Get("ExportVideo_Message_HotspotError"));
                }
            }, null, null, null, true);
        }
    }
}
