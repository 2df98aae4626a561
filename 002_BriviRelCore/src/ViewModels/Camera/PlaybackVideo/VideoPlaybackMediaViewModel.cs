/*
 * Drives a playback screen for one recorded camera clip. Navigation supplies a
 * RestreamVideoTimeInfo under "PlaybackVideo". GetCamera then disposes any previous player, builds
 * a CameraPlaybackPlayerModel, starts it with a playback request and seeds its time and address
 * from the matching online vehicle. Live vehicle updates from the event aggregator keep that time
 * and address current, and a second event shows server messages as alerts. Most commands act on
 * the current player only while it is playing. OnDestroy unsubscribes both events and releases the
 * player.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Interfaces;
using BriviRel.Core.Models;
using BriviRel.Core.Resources;
using BriviRel.Core.ViewModels.Base;
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels.Camera.PlaybackVideo
{
    public class VideoPlaybackMediaViewModel : ViewModelBase
    {
        private readonly IStreamCameraService _streamCameraService;
        private readonly IGeocodeService _geocodeService;
        private readonly IScreenOrientServices _screenOrientServices;

        private CameraPlaybackPlayerModel cameraPlayer;
        public CameraPlaybackPlayerModel CameraPlayer
        {
            get => cameraPlayer;
            set => SetProperty(ref cameraPlayer, value);
        }

        private RestreamVideoTimeInfo videoTimeInfo;
        public RestreamVideoTimeInfo VideoTimeInfo
        {
            get => videoTimeInfo;
            set => SetProperty(ref videoTimeInfo, value);
        }

        private bool isMediaFullScreen;
        public bool IsMediaFullScreen
        {
            get => isMediaFullScreen;
            set => SetProperty(ref isMediaFullScreen, value);
        }

        /// <summary>
        /// Bound by the view; each handler below wraps its work in SafeExecute.
        /// </summary>
        public DelegateCommand TogglePlayStopCommand { get; set; }
        public DelegateCommand ToggleVolumeCommand { get; set; }
        public DelegateCommand TakeScreenShotCommand { get; set; }
        public DelegateCommand FullScreenCommand { get; set; }
        public DelegateCommand UploadCameraCommand { get; set; }
        public DelegateCommand<object> ReLoadCameraCommand { get; set; }

        public VideoPlaybackMediaViewModel(INavigationService navigationService,
                                      IGeocodeService geocodeService,
                                      IStreamCameraService streamCameraService,
                                      IScreenOrientServices screenOrientServices) : base(navigationService)
        {
            _streamCameraService = streamCameraService;
            _geocodeService = geocodeService;
            _screenOrientServices = screenOrientServices;

            // Both subscriptions are paired with Unsubscribe calls in OnDestroy.
            EventAggregator.GetEvent<ReceiveSendCarEvent>().Subscribe(OnReceiveSendCarSignalR);
            EventAggregator.GetEvent<UserMessageCameraEvent>().Subscribe(UserMessageCamera);

            TogglePlayStopCommand = new DelegateCommand(TogglePlayStop);
            ToggleVolumeCommand = new DelegateCommand(ToggleVolume);
            TakeScreenShotCommand = new DelegateCommand(TakeScreenShot);
            FullScreenCommand = new DelegateCommand(FullScreen);
            ReLoadCameraCommand = new DelegateCommand<object>(ReLoadCamera);
            UploadCameraCommand = new DelegateCommand(UploadCamera);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Initializes the LibVLCSharp native core before any player is created in
            // OnNavigatedTo.
            LibVLCSharp.Shared.Core.Initialize();
            Title = "Xem lại video";
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // A present but null value tears the player down instead of starting one; an absent
            // key leaves the current player as it is.
            if (parameters.ContainsKey("PlaybackVideo")
                && parameters.TryGetValue("PlaybackVideo", out RestreamVideoTimeInfo playbackVideo))
            {
                if (playbackVideo != null)
                {
                    VideoTimeInfo = playbackVideo;
                    GetCamera();
                }
                else
                {
                    ClearAllMediaPlayer();
                }
            }
        }

        public override void OnDestroy()
        {
            EventAggregator.GetEvent<ReceiveSendCarEvent>().Unsubscribe(OnReceiveSendCarSignalR);
            EventAggregator.GetEvent<UserMessageCameraEvent>().Unsubscribe(UserMessageCamera);
            ClearAllMediaPlayer();
        }

        /// <summary>
        /// Runs under a HUD. The old player is cleared and detached first, so only the new player
        /// feeds this page's handler. CameraPlayer is assigned only after StartCamera returns.
        /// </summary>
        private void GetCamera()
        {
            using (var hud = new HUDService())
            {
                ClearAllMediaPlayer();
                var player = new CameraPlaybackPlayerModel(_streamCameraService);
                player.ChannelName = VideoTimeInfo.ChannelName;
                // Removing before adding keeps the handler attached exactly once, even if this
                // runs again for the same player. It is attached before the start, whose refusal
                // may come back first.
                player.PlayerStreamEvent -= Cam_PlayerStreamEvent;
                player.PlayerStreamEvent += Cam_PlayerStreamEvent;
                player.StartCamera(new PlaybackStartRequest
                {
                    Channel = VideoTimeInfo.Channel,
                    CustomerID = CurrentXNCode,
                    StartTime = VideoTimeInfo.StartTime,
                    EndTime = VideoTimeInfo.EndTime,
                    VehicleName = VideoTimeInfo.VehiclePlate,
                    Source = 3,
                    User = UserInfo.UserName,
                    SessionID = StaticSettings.SessionID
                });
                CameraPlayer = player;

                // Exact, case-sensitive plate match against the cached online list; without a
                // match, time and address are filled only by a later live update.
                var vehicle = StaticSettings.ListVehicleOnline.FirstOrDefault(x => x.VehiclePlate == VideoTimeInfo.VehiclePlate);
                if (vehicle != null)
                {
                    UpdateTimeAndLocation(vehicle);
                }
            }
        }

        /// <summary>
        /// The sender here is the list of stream users, not the player, and it is cast directly.
        /// The popup receives that list together with a Vehicle rebuilt from VideoTimeInfo.
        /// </summary>
        private void Cam_PlayerStreamEvent(object sender, EventArgs e)
        {
            SafeExecute(() =>
            {
                var lstUser = (List<StreamUserRequest>)sender;
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    var param = new NavigationParameters();
                    param.Add("StreamUser", new Tuple<Vehicle, List<StreamUserRequest>>(new Vehicle
                    {
                        VehicleId = (long)VideoTimeInfo.VehicleID,
                        VehiclePlate = VideoTimeInfo.VehiclePlate,
                        PrivateCode = VideoTimeInfo.PrivateCode
                    },
                    lstUser));
                    await NavigationService.NavigateAsync("StreamUserMessagePopup", param);
                });
            });
        }

        private void OnReceiveSendCarSignalR(VehicleOnline message)
        {
            // Plates are compared after ToUpper on both sides, so differences in case still match;
            // updates are ignored when there is no player or its plate is empty.
            if (CameraPlayer != null && !string.IsNullOrEmpty(CameraPlayer.VehiclePlate) && CameraPlayer.VehiclePlate.ToUpper().Equals(message.VehiclePlate.ToUpper()))
            {
                UpdateTimeAndLocation(message);
            }
        }

        /// <summary>
        /// Teardown order: stop the restream, detach the stream handler, clear, then dispose.
        /// </summary>
        private void ClearAllMediaPlayer()
        {
            if (CameraPlayer != null)
            {
                CameraPlayer.StopRestream();
                CameraPlayer.PlayerStreamEvent -= Cam_PlayerStreamEvent;
                CameraPlayer.Clear();
                CameraPlayer.Dispose();

            }
        }

        /// <summary>
        /// The time is set at once. The address comes from a background geocode of the lat/lng and
        /// is written only when non-empty, so a failed lookup keeps the previous address.
        /// Exceptions thrown while starting this work are logged, not rethrown.
        /// </summary>
        private void UpdateTimeAndLocation(VehicleOnline vehicleOnline)
        {
            try
            {
                CameraPlayer.CurrentTime = vehicleOnline.VehicleTime;
                this.RunOnBackground(async () => await _geocodeService.GetAddressByLatLng(CurrentComanyID, vehicleOnline.Lat.ToString(), vehicleOnline.Lng.ToString()),
                                     result =>
                                     {
                                         if (result != null && !string.IsNullOrEmpty(result))
                                         {
                                             CameraPlayer.CurrentAddress = result;
                                         }
                                     });
            }
            catch (Exception ex)
            {
                Logger.WriteError(MethodInfo.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Reload applies only to a player that is in error and not playing; any other argument,
        /// including a non-player object, is ignored.
        /// </summary>
        private void ReLoadCamera(object arg)
        {
            SafeExecute(() =>
            {
                if (arg != null)
                {
                    var content = arg as CameraPlaybackPlayerModel;

                    if (content != null && content != null && content.IsError && !content.IsPlaying)
                    {
                        content.ReloadCameraError();
                    }
                }
            });
        }

        /// <summary>
        /// Acts only while playing. Entering full screen forces landscape and leaving it forces
        /// portrait, and the player is told the new state after the flag flips.
        /// </summary>
        private void FullScreen()
        {
            SafeExecute(() =>
            {
                if (CameraPlayer != null && CameraPlayer.IsPlaying)
                {
                    if (!IsMediaFullScreen)
                    {
                        IsMediaFullScreen = true;
                        _screenOrientServices.ForceLandscape();

                    }
                    else
                    {
                        IsMediaFullScreen = false;
                        _screenOrientServices.ForcePortrait();
                    }
                    CameraPlayer.ToggleFullScreen(IsMediaFullScreen);
                }
            });
        }

        private void TakeScreenShot()
        {
            SafeExecute(() =>
            {
                if (CameraPlayer != null && CameraPlayer.IsPlaying)
                {
                    CameraPlayer.TakeScreenShot();
                }
            });
        }

        private void ToggleVolume()
        {
            SafeExecute(() =>
            {
                if (CameraPlayer != null && CameraPlayer.IsPlaying)
                {
                    CameraPlayer.ToggleVolume();
                }
            });
        }

        /// <summary>
        /// Unlike the other media commands, this one does not require IsPlaying, so a stopped
        /// player can be started again.
        /// </summary>
        private void TogglePlayStop()
        {
            SafeExecute(() =>
            {
                if (CameraPlayer != null)
                {
                    CameraPlayer.TogglePlayStop();
                }
            });
        }

        private void UploadCamera()
        {
            SafeExecute(async () =>
            {
                // Without the permission a notice is shown. With it, the upload page opens only
                // when a clip is loaded, and the clip is passed as UploadVideo.
                if (CheckPermision(1373))
                {
                    if (VideoTimeInfo != null)
                    {
                        var param = new NavigationParameters();
                        param.Add("UploadVideo", VideoTimeInfo);
                        await NavigationService.NavigateAsync("BaseNavigationPage/UploadVideoPage", param, true);
                    }
                }
                else
                {
                    DisplayMessage.ShowMessageInfo(MobileResource.Common_Message_NotPermission, 5000);
                }
            });

        }

        void UserMessageCamera(string message)
        {
            // The alert is dispatched to the main thread because Xamarin.Forms dialogs must be
            // shown from the UI thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await PageDialog.DisplayAlertAsync(MobileResource.Common_Label_Notification, message,
                    MobileResource.Common_Button_Close);
            });
        }
    }
}
