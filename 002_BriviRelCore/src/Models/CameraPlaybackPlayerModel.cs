using BriviRel.Core.Interfaces;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Utilities;
using LibVLCSharp.Shared;
using LibVLCSharp.Shared.Structures;
using Prism;
using Prism.Events;
using Prism.Ioc;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BriviRel.Core.Models
{
    public class CameraPlaybackPlayerModel : BaseModel
    {
        #region [ Events ]

        /// <summary>
        /// Sender is the list of streaming requests from other users, raised when the device
        /// answers with status 107.
        /// </summary>
        public event EventHandler PlayerStreamEvent;
        /// <summary>
        /// Raised with this model as sender when the player reaches the end of the stream.
        /// </summary>
        public event EventHandler PlayerStreamEndEvent;

        #endregion

        #region [ PulicVariables ]

        /// <summary>
        /// One LibVLC is shared by every instance and is never recreated.
        /// </summary>
        private static LibVLC libVLC;

        /// <summary>
        /// The is playing
        /// </summary>
        private bool isPlaying;

        /// <summary>
        /// The is loading
        /// </summary>
        private bool isLoading;

        public int channel;

        /// <summary>
        /// The channel name
        /// </summary>
        public string channelName;

        /// <summary>
        /// The vehicle plate
        /// </summary>
        public string vehiclePlate;

        /// <summary>
        /// The current time
        /// </summary>
        private DateTime? currentTime;

        /// <summary>
        /// The current address
        /// </summary>
        private string currentAddress;

        /// <summary>
        /// The is error
        /// </summary>
        private bool _isError;

        /// <summary>
        /// The is selected
        /// </summary>
        private bool _isSelected;
        /// <summary>
        /// The player
        /// </summary>
        MediaPlayer _player;
        string _errorMessenger;
        string _titleLoading = string.Empty;
        private readonly IStreamCameraService _cameraService;
        private readonly IEventAggregator _eventAggregator;
        public bool IsDispose;

        #endregion

        #region [ ConstructorArgs ]
        /// <summary>
        /// Initializes a new instance of the <see cref="CameraPlaybackPlayerModel"/> class.
        /// </summary>
        /// <param name="cameraService">The camera service.</param>
        public CameraPlaybackPlayerModel(IStreamCameraService cameraService)
        {
            _cameraService = cameraService;
            // Resolved from the application container, so PrismApplicationBase.Current must
            // already exist when an instance is built.
            _eventAggregator = PrismApplicationBase.Current.Container.Resolve<IEventAggregator>();
            InitMediaPlayer();
        }
        #endregion

        #region [ Public Properties ]

        /// <summary>
        /// Gets or sets a value indicating whether this instance is playing.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is playing; otherwise, <c>false</c>.
        /// </value>
        public bool IsPlaying
        {
            get { return isPlaying; }
            set { SetProperty(ref isPlaying, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is loading.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is loading; otherwise, <c>false</c>.
        /// </value>
        public bool IsLoading
        {
            get
            {
                return isLoading;
            }
            set
            {
                SetProperty(ref isLoading, value);
            }
        }

        public int Channel
        {
            get { return channel; }
            set
            {
                SetProperty(ref channel, value);
                RaisePropertyChanged(nameof(Channel));
            }
        }

        public string ChannelName
        {
            get { return channelName; }
            set { SetProperty(ref channelName, value); }
        }

        public string VehiclePlate
        {
            get { return vehiclePlate; }
            set
            {
                SetProperty(ref vehiclePlate, value);
                RaisePropertyChanged(nameof(VehiclePlate));
            }
        }

        /// <summary>
        /// Gets or sets the current time.
        /// </summary>
        /// <value>
        /// The current time.
        /// </value>
        public DateTime? CurrentTime
        {
            get
            {
                return currentTime;
            }
            set
            {
                SetProperty(ref currentTime, value);
                RaisePropertyChanged(nameof(CurrentTime));
            }
        }

        /// <summary>
        /// Gets or sets the current address.
        /// </summary>
        /// <value>
        /// The current address.
        /// </value>
        public string CurrentAddress
        {
            get
            {
                return currentAddress;
            }
            set
            {
                // Null or empty input is stored as Camera_Label_Undefined.
                if (string.IsNullOrEmpty(value))
                {
                    SetProperty(ref currentAddress, MobileResource.Camera_Label_Undefined);
                }
                else
                {
                    SetProperty(ref currentAddress, value);
                }
                RaisePropertyChanged(nameof(CurrentAddress));
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether this instance is error.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is error; otherwise, <c>false</c>.
        /// </value>
        public bool IsError
        {
            get { return _isError; }
            set { SetProperty(ref _isError, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }
        /// <summary>
        /// Gets or sets the player.
        /// </summary>
        /// <value>
        /// The player.
        /// </value>
        public MediaPlayer Player
        {
            get { return _player; }
            set { SetProperty(ref _player, value); }
        }
        /// <summary>
        /// Gets or sets the error messenger.
        /// </summary>
        /// <value>
        /// The error messenger.
        /// </value>
        public string ErrorMessenger
        {
            get { return _errorMessenger; }
            set
            {
                SetProperty(ref _errorMessenger, value);
            }
        }
        /// <summary>
        /// Gets or sets the title loading.
        /// </summary>
        /// <value>
        /// The title loading.
        /// </value>
        public string TitleLoading
        {
            get { return _titleLoading; }
            set
            {
                SetProperty(ref _titleLoading, value);
            }
        }
        public string Link { get; set; }

        private double height;

        public double Height
        {
            get { return height; }
            set { SetProperty(ref height, value); }
        }

        private double width;
        public double Width
        {
            get { return width; }
            set { SetProperty(ref width, value); }
        }

        private bool isFullScreen;

        public bool IsFullScreen
        {
            get { return isFullScreen; }
            set
            {
                SetProperty(ref isFullScreen, value);
            }
        }
        public DateTime DayStart { get; set; }
        public DateTime DayEnd { get; set; }
        private bool isAudio;

        public bool IsAudio
        {
            get { return isAudio; }
            set
            {
                SetProperty(ref isAudio, value);
            }
        }
        #endregion

        #region [ Methods ]

        /// <summary>
        /// Starts the camera.
        /// </summary>
        /// <param name="request">The request.</param>
        public void StartCamera(PlaybackStartRequest request)
        {
            // StartRequest must be set here before ReloadCameraError, StopRestream or the device
            // check run, since all of them read it.
            StartRequest = request;
            Channel = request.Channel;
            VehiclePlate = request.VehicleName;
            DayStart = request.StartTime;
            DayEnd = request.EndTime;
            StartCamera();
        }
        private PlaybackStartRequest StartRequest;

        /// <summary>
        /// tes reload camera error .
        /// </summary>
        public void ReloadCameraError()
        {
            // Clear resets the error state before Dispose stops and releases the player and marks
            // the model disposed; a new player then takes its place for the restart.
            Clear();
            Dispose();
            IsDispose = false;
            InitMediaPlayer();
            StopAndStartCamera();
        }

        /// <summary>
        /// Toggles the play stop.
        /// </summary>
        public void TogglePlayStop()
        {
            try
            {
                if (Player is not null)
                {
                    if (!Player.IsPlaying)
                    {
                        Player.Play();
                    }
                    else
                    {
                        Player.Pause();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Toggles the volume.
        /// </summary>
        public void ToggleVolume()
        {
            try
            {
                if (Player.Mute)
                {
                    Player.Mute = false;
                }
                else
                {
                    Player.Mute = true;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Toggles the full screen.
        /// </summary>
        /// <param name="fullscreen">if set to <c>true</c> [fullscreen].</param>
        public void ToggleFullScreen(bool fullscreen)
        {
            // IsFullScreen takes the argument and is not read back from the player.
            Player?.ToggleFullscreen();
            IsFullScreen = fullscreen;
        }

        /// <summary>
        /// Take screen shot.
        /// </summary>
        public void TakeScreenShot()
        {
            try
            {
                var dir = DependencyService.Get<ICameraSnapShotServices>().GetFolderPath();
                // The name has one-second precision, so two snapshots taken in the same second
                // share a path.
                var filename = string.Format("{0}{1}", DateTime.Now.ToString("yyyyMMddHHmmss"), ".jpg");
                var filepath = Path.Combine(dir, filename);
                if (Player is not null)
                {
                    // Video output 0. A width and height of 0 keep the original frame size.
                    var result = Player.TakeSnapshot(0, filepath, 0, 0);

                    // The file is passed to the gallery only when the call reports success and the
                    // file exists.
                    if (File.Exists(filepath) && result)
                    {
                        DependencyService.Get<ICameraSnapShotServices>().SaveSnapShotToGalery(filepath);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            try
            {
                ErrorMessenger = string.Empty;
                IsPlaying = false;
                IsError = false;
            }
            catch (Exception ex)
            {
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        public bool CanExcute()
        {
            // Commands are allowed only after media is set, playback time has advanced past zero,
            // and no error is shown.
            if (Player is not null && Player.Media != null && Player.Time > 0 && !IsError)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // IsDispose is set first so both trackers stop on their next tick. Until
                // ReloadCameraError resets it, SetUrlMedia loads no media on this instance.
                IsDispose = true;
                if (Player is not null)
                {
                    Player.Stop();
                    // Handlers are detached before the player is disposed so no callback reaches
                    // this model afterwards.
                    Player.TimeChanged -= MediaPlayer_TimeChanged;
                    Player.EncounteredError -= MediaPlayer_EncounteredError;
                    Player.SnapshotTaken -= MediaPlayer_SnapshotTaken;
                    Player.EndReached -= MediaPlayer_EndReached;
                    Player.Buffering -= Player_Buffering;
                    Player.Media?.Dispose();
                    Player.Media = null;
                    Player?.Dispose();
                    Player = null;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
            }
        }
        /// <summary>
        /// Stops the camera.
        /// </summary>
        public async void StopRestream()
        {
            var request = new PlaybackStopRequest()
            {
                Channel = StartRequest.Channel,
                CustomerID = StartRequest.CustomerID,
                VehicleName = StartRequest.VehicleName,
                Source = 3,
                User = StartRequest.User,
                SessionID = StartRequest.SessionID
            };

            // The loading state is shown only when the server accepts the stop.
            if (await _cameraService.StopAllPlayback(request))
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = true;
                    await Task.Delay(5000);
                });
            }
        }
        /// <summary>
        /// Stops the and start camera.
        /// </summary>
        async void StopAndStartCamera()
        {

            // StopRestream is async void and is not awaited. The fixed 5 second delay, not the
            // stop's completion, is what separates the stop request from the next start.
            StopRestream();
            await Task.Delay(5000);
            StartCamera();

        }
        /// <summary>
        /// Starts the camera.
        /// </summary>
        private void StartCamera(bool ischeckstaus = true)
        {
            // Runs on the thread pool, so SetError and the property changes it causes are raised
            // off the main thread.
            Task.Run(async () =>
            {
                var response = await _cameraService.StartPlayback(StartRequest);
                if (response != null && response.Data != null && response.Data.Count > 0)
                {
                    var data = response.Data.FirstOrDefault();
                    // Status 106 sets the error and then schedules a stop and restart, so this
                    // repeats about every 5 seconds for as long as the server keeps answering 106.
                    if (response.StatusCode == 106)
                    {
                        SetError("Thiết bị đang ở chế độ xem lại, quý khách vui lòng tắt xem lại để xem video tiếp theo");
                        StopAndStartCamera();
                    }
                    else if (data.StreamingRequests != null
                        && data.StreamingRequests.Count > 0
                        && response.StatusCode == 107)
                    {
                        // The comparison ignores case. The sender of PlayerStreamEvent is this
                        // list of other users' streaming requests, not the model, so handlers must
                        // cast it.
                        var users = data.StreamingRequests.Where(x => x.User.ToUpper() != StaticSettings.User.UserName.ToUpper()).ToList();
                        if (users != null && users.Count > 0)
                        {
                            PlayerStreamEvent?.Invoke(users, new EventArgs());
                        }
                        // The error is set even when no other user is found and no event is
                        // raised.
                        SetError("Thiết bị đang ở chế độ xem trực tiếp, quý khách vui lòng tắt xem trực tiếp để xem lại");
                    }
                    else
                    {
                        // Every other reply plays the link, including status 107 with no streaming
                        // requests.
                        Link = data.Link;
                        IsAudio = data.Audio == 1;
                        SetUrlMedia();
                        // StartCamera(false) comes from the status tracker, so it must not start a
                        // second pair of trackers.
                        if (ischeckstaus)
                        {
                            StartTrackStatusPlayer();
                            StartTrackDeviceStatus();
                        }
                    }
                }
                else
                {
                    SetError("Thiết bị chưa online hoặc không tồn tại");
                }
            });
        }

        /// <summary>
        /// ess the media player.
        /// </summary>
        private void InitMediaPlayer()
        {
            // Every instance uses the shared LibVLC. The handlers attached here are the ones
            // Dispose detaches.
            Player = new MediaPlayer(LibVLC);
            Player.EnableHardwareDecoding = false;
            Player.TimeChanged += MediaPlayer_TimeChanged;
            Player.EncounteredError += MediaPlayer_EncounteredError;
            Player.SnapshotTaken += MediaPlayer_SnapshotTaken;
            Player.EndReached += MediaPlayer_EndReached;
            Player.Buffering += Player_Buffering;
            Player.AspectRatio = "16:9";
            Player.Fullscreen = true;

        }

        private void Player_Buffering(object sender, MediaPlayerBufferingEventArgs e)
        {

        }

        /// <summary>
        /// es the media player_ snapshot taken.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void MediaPlayer_SnapshotTaken(object sender, MediaPlayerSnapshotTakenEventArgs e)
        {
            if (File.Exists(e.Filename))
            {
            }
        }

        /// <summary>
        /// es the media player_ time changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void MediaPlayer_TimeChanged(object sender, MediaPlayerTimeChangedEventArgs e)
        {
            // Only the first positive time tick changes the flags, because of the IsPlaying guard.
            if (e.Time > 0 && !IsPlaying)
            {
                //Setting all default when first start success.
                IsPlaying = true;
                IsLoading = false;
                IsError = false;
            }
        }
        /// <summary>
        /// Clearing IsPlaying here does not restart either tracker.
        /// </summary>
        private void MediaPlayer_EndReached(object sender, EventArgs e)
        {
            IsPlaying = false;
            PlayerStreamEndEvent?.Invoke(this, e);
        }
        /// <summary>
        /// es the media player_ encountered error.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void MediaPlayer_EncounteredError(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sets the URL media.
        /// </summary>
        private void SetUrlMedia()
        {
            try
            {
                // Does nothing when Link is empty, which is the state after SetError, or after
                // Dispose.
                if (Player is not null && !string.IsNullOrEmpty(Link))
                {
                    IsError = false;

                    if (Player != null)
                    {
                        if (!IsDispose)
                        {
                            SetPlayerOption();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError("SetMedia", ex);
            }
        }


        /// <summary>
        /// Sets the player option.
        /// </summary>
        private void SetPlayerOption()
        {
            // Options with a leading colon apply to this media only. :rtsp-tcp asks for RTSP over
            // TCP, and the frame-skipping options trade completeness for keeping up with the
            // stream.
            Player.Media = new Media(LibVLC, new Uri(Link));
            Player.Media.AddOption(":drop-late-frames");
            Player.Media.AddOption(":skip-frames");
            Player.Media.AddOption(":avcodec-skip-frame");
            Player.Media.AddOption(":avcodec-hw=any");
            Player.Media.AddOption(":rtsp-tcp");
            Player.Media.AddOption(":avcodec-skiploopfilter=2");
            Player.Play();
        }

        /// <summary>
        /// Sets the error.
        /// </summary>
        /// <param name="errMessenger">err messenger.</param>
        private void SetError(string errMessenger)
        {
            try
            {
                // Clearing Link turns the status tracker's per-second SetUrlMedia retry into a
                // no-op until a later start response supplies a new link.
                Link = string.Empty;
                IsError = true;
                IsLoading = false;
                IsPlaying = false;
                ErrorMessenger = errMessenger;
                if (Player is not null)
                {
                    // Stop is queued to the thread pool, so SetError returns without waiting for
                    // it, and the media below is usually released and cleared before that Stop
                    // runs. A player that Dispose has released by then is not stopped again.
                    ThreadPool.QueueUserWorkItem(r =>
                    {
                        Player?.Stop();
                    }, null);
                    Player?.Media?.Dispose();
                    Player.Media = null;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
            }
        }
        /// <summary>
        /// Kiểm tra thiết bị là off hoặc ở trạng thái sở hữu bởi khách hàng.
        /// </summary>
        void GetDeviceInfoStatus()
        {
            Task.Run(async () =>
            {
                var request = new StreamDeviceRequest
                {
                    ConditionType = 2
                };
                // The device is looked up by the vehicle name from StartRequest, but user and
                // session come from StaticSettings.
                request.ConditionValues = new List<string>() { StartRequest.VehicleName };
                request.Source = 3;
                request.User = StaticSettings.User.UserName;
                request.SessionID = StaticSettings.SessionID;

                var response = await _cameraService.GetDevicesInfo(request);
                if (response != null && response is not null)
                {
                    StreamDevice device = response;
                    if (device is not null && device.Channels is not null)
                    {
                        // Only Net values 13 and 18 clear the loading title. Any other value shows
                        // the weak-signal message while the tracker keeps waiting.
                        if (device.Net == 13 || device.Net == 18)
                        {
                            TitleLoading = string.Empty;
                        }
                        else
                        {
                            TitleLoading = "Tín hiệu mạng tại thiết bị không tốt, quý khách vui lòng đợi";
                        }
                    }
                    else
                    {
                        SetError("Thiết bị chưa online hoặc không tồn tại");
                    }
                }
                else
                {
                    SetError("Thiết bị chưa online hoặc không tồn tại");
                }
          });
        }
        /// <summary>
        /// Starts the track device off.
        /// </summary>
        void StartTrackDeviceStatus()
        {

            // The counter is captured by the timer callback, so each call to this method starts
            // its own count.
            int maxcheckstatus = 0;

            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Ticks every CameraStartDelay seconds and counts only ticks where playback
                    // has not begun. With a delay of 5 and a repeat count of 6, the connection
                    // error is set after about 30 seconds. The count is compared with ==, so a
                    // repeat count of 0 never raises that error and the timer runs until playing
                    // or disposed.
                    Device.StartTimer(TimeSpan.FromSeconds(MobileSettingHelper.CameraStartDelay), () =>
                    {
                        if (!IsPlaying && Player != null && !IsDispose)
                        {
                            maxcheckstatus++;
                            GetDeviceInfoStatus();

                        }


                        if (maxcheckstatus == MobileSettingHelper.CameraStartRepeatCount && !IsPlaying)
                        {
                            SetError("Lỗi kết nối. Vui lòng thử lại");

                        }


                        if (maxcheckstatus != MobileSettingHelper.CameraStartRepeatCount && !IsPlaying && !IsDispose)
                        {
                            return true;
                        }

                        return false;
                    });
                });

            }
            catch (Exception ex)
            {
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
            }
        }
        /// <summary>
        /// Starts the track player.
        /// </summary>
        void StartTrackStatusPlayer()
        {
            IsLoading = true;
            IsPlaying = false;

            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (!IsPlaying && Player != null && Player.State == VLCState.Playing && !IsDispose)
                {

                    // For audio streams the first playing tick asks the server for playback again
                    // after CameraStartAutoDelay, without starting the trackers again. Task.Delay
                    // takes that value in milliseconds, while CameraStartDelay is used as seconds.
                    if (IsAudio)
                    {
                        // The flags are set later by this queued callback, so this tick still sees
                        // IsPlaying false and returns true; the timer runs at least once more.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            IsPlaying = true;
                            IsLoading = false;
                            await Task.Delay(MobileSettingHelper.CameraStartAutoDelay);
                            StartCamera(false);
                        });
                    }
                    else
                    {
                        IsPlaying = true;
                        IsLoading = false;
                    }
                }
                else if (!IsPlaying && Player != null && Player.State != VLCState.Opening && Player.State != VLCState.Buffering && Player.State != VLCState.Playing)
                {
                    SetUrlMedia();
                    IsLoading = true;

                }




                if (!IsPlaying && !IsDispose)
                {
                    return true;
                }
                return false;
            });
        }
        /// <summary>
        /// The finalizer also disposes. A repeated Dispose finds Player null and only sets the flag
        /// again.
        /// </summary>
        ~CameraPlaybackPlayerModel()
        {
            Dispose();
        }
        #endregion

        /// <summary>
        /// VLCParameters is split on commas. It is read on every access but only used to build the
        /// shared LibVLC the first time, so later changes to the setting have no effect.
        /// </summary>
        public static LibVLC LibVLC
        {
            get
            {
                string includeRetainedFrames = MobileSettingHelper.VLCParameters;
                string[] includeRetainedFrameArray = includeRetainedFrames.Split(',');
                if (libVLC == null)
                {
                    libVLC = new LibVLC(includeRetainedFrameArray);
                }
                return libVLC;
            }
        }
    }
}
