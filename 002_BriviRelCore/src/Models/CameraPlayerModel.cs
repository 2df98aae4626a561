/*
 * Plays one camera's live stream in a LibVLC MediaPlayer and exposes its state as bindable
 * properties. StartCamera(request) keeps the request and, on a background task, asks
 * IStreamCameraService.DevicesStart for a link. It then either opens that link with per-media VLC
 * options or sets an error, first raising PlayerPlaybackEvent when other users hold playback
 * requests. After a link opens, two Xamarin.Forms timers run until playback begins or the model is
 * disposed: one watches the VLC state and reopens the link, the other polls device info and gives
 * up after a configured count. ReloadCameraError rebuilds the player and repeats the start with
 * the kept request.
 */
using BriviRel.Core.Interfaces;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Utilities;
using LibVLCSharp.Shared;
using Prism;
using Prism.Events;
using Prism.Ioc;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BriviRel.Core.Models
{
    public class CameraPlayerModel : BaseModel
    {
        private readonly IStreamCameraService _cameraService;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Raised from the background start task, with a DoubleStremingPlaybackCamera as sender and
        /// empty EventArgs, so handlers run off the UI thread.
        /// </summary>
        public event EventHandler PlayerPlaybackEvent;
        #region item refresh
        /// <summary>
        /// Set by the public StartCamera and read by every later start, reload and device-info
        /// poll, so StartCamera(request) has to run first.
        /// </summary>
        private CameraStartRequest StartRequest;
        #endregion
        #region item player
        private static LibVLC libVLC;
        /// <summary>
        /// One LibVLC shared by every instance, built on first read from the comma-separated
        /// VLCParameters setting; later reads reuse it, so a changed setting has no effect once it
        /// exists.
        /// </summary>
        public static LibVLC LibVLC
        {
            get
            {
                string[] str = MobileSettingHelper.VLCParameters.Split(',');
                if (libVLC == null)
                {
                    libVLC = new LibVLC(str);
                }

                return libVLC;
            }
        }

        private bool isPlaying;
        public bool IsPlaying { get => isPlaying; set => SetProperty(ref isPlaying, value); }

        private bool isLoading;
        public bool IsLoading { get => isLoading; set => SetProperty(ref isLoading, value); }
        public int channel;
        public int Channel
        {
            get
            {
                return channel;
            }
            set
            {
                SetProperty(ref channel, value);
                // Raises Channel again after SetProperty, so bindings are notified even when the
                // value is unchanged; VehiclePlate and CurrentTime do the same.
                RaisePropertyChanged("Channel");
            }
        }
        public string channelName;
        public string ChannelName { get => channelName; set => SetProperty(ref channelName, value); }


        public string vehiclePlate;
        public string VehiclePlate 
        {
            get
            {
                return vehiclePlate;
            }
            set
            {
                SetProperty(ref vehiclePlate, value);
                RaisePropertyChanged("VehiclePlate");
            }
        }

        private DateTime? currentTime ;
        public DateTime? CurrentTime
        {
            get
            {
                return currentTime;
            }
            set
            {
                SetProperty(ref currentTime, value);
                RaisePropertyChanged("CurrentTime");
            }
        }

        private string currentAddress = string.Empty;
        public string CurrentAddress
        {
            get
            {
                return currentAddress;
            }
            set
            {
                // Null or empty input is stored as the Camera_Label_Undefined resource text
                // instead.
                if (string.IsNullOrEmpty(value))
                {
                    SetProperty(ref currentAddress, MobileResource.Camera_Label_Undefined);
                }
                else
                {
                    SetProperty(ref currentAddress, value);
                }
                RaisePropertyChanged("CurrentAddress");
            }
        }

        private bool _isError;
        public bool IsError { get => _isError; set => SetProperty(ref _isError, value); }

        private bool _isSelected;
        public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }

        private MediaPlayer _player;

        
        /// <summary>
        /// Replaced by InitMediaPlayer and set to null by Dispose; the null checks below cover UI
        /// calls or timer ticks that arrive in between.
        /// </summary>
        public MediaPlayer Player { get => _player; set => SetProperty(ref _player, value); }

        private string _errorMessenger;
        public string ErrorMessenger { get => _errorMessenger; set => SetProperty(ref _errorMessenger, value); }

        private string _titleLoading = string.Empty;
        public string TitleLoading { get => _titleLoading; set => SetProperty(ref _titleLoading, value); }

        /// <summary>
        /// Once this is true, both polling timers stop and SetUrlMedia no longer opens media, until
        /// ReloadCameraError clears it with a new player.
        /// </summary>
        public bool IsDispose;

        public string Link { get; set; }


        private double height;

        public double Height { get=> height; set=> SetProperty(ref height, value); }

        private double width;

        public double Width { get => width; set => SetProperty(ref width, value); }

        private bool isFullScreen;

        public bool IsFullScreen { get => isFullScreen; set => SetProperty(ref isFullScreen, value); }

        public float CacheBuffering;

        private bool isAudio;

        public bool IsAudio { get => isAudio; set => SetProperty(ref isAudio, value); }

        private string iconVolume = "ic_volumespeaker.png";

        public string IconVolume { get => iconVolume; set => SetProperty(ref iconVolume, value); }

        #endregion


        #region contructor
        /// <summary>
        /// Resolves IEventAggregator from the Prism application container, so
        /// PrismApplicationBase.Current must already exist; the player is created here, but nothing
        /// plays until StartCamera(request).
        /// </summary>
        public CameraPlayerModel(IStreamCameraService cameraService)
        {
            _cameraService = cameraService;
            _eventAggregator = PrismApplicationBase.Current.Container.Resolve<IEventAggregator>();
            InitMediaPlayer();
        }
        #endregion
        #region Common
        /// <summary>
        /// Keeps the request for restarts, copies its channel and vehicle name to the bindings, and
        /// starts the request with both status timers enabled.
        /// </summary>
        public void StartCamera(CameraStartRequest request)
        {
            StartRequest = request;
            Channel = request.Channel;
            VehiclePlate = request.VehicleName;
            StartCamera();
        }
        /// <summary>
        /// Dispose stops and frees the old player and sets IsDispose; it must be false again before
        /// StartCamera, or SetUrlMedia would not open the new link and the new timers would stop on
        /// their first tick.
        /// </summary>
        public void ReloadCameraError()
        {
            Clear();
            Dispose();
            IsDispose = false;
            InitMediaPlayer();
            StartCamera();
        }

        /// <summary>
        /// With no player, Player?.IsPlaying is null, which is not equal to false, so the Pause
        /// branch runs and ?. makes it do nothing.
        /// </summary>
        public void TogglePlayStop()
        {
            try
            {
                if (Player?.IsPlaying == false)
                {
                    Player?.Play();
                }
                else
                {
                    Player?.Pause();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Errors, including one from a null Player, are logged and leave the icon unchanged.
        /// </summary>
        public void ToggleVolume()
        {
            try
            {
                if (Player.Mute)
                {
                    Player.Mute = false;
                    IconVolume = "ic_volumespeaker.png";
                }
                else
                {
                    Player.Mute = true;
                    IconVolume = "ic_mute.png";
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
            }
        }
        public void ToggleFullScreen(bool fullscreen)
        {
            Player?.ToggleFullscreen();
            // Taken from the argument, not read back from the player after the toggle.
            IsFullScreen = fullscreen;
        }
        /// <summary>
        /// The file is named by local time to the second, so two shots in one second share a path;
        /// it goes to the gallery only if TakeSnapshot returned true and the file exists. Width and
        /// height 0 ask LibVLC for the source size.
        /// </summary>
        public void TakeScreenShot()
        {
            try
            {
                string folderpath = DependencyService.Get<ICameraSnapShotServices>().GetFolderPath();
                var name = DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg";
                string filePath = Path.Combine(folderpath, name);
                if (Player != null)
                {
                    var result = Player.TakeSnapshot(0, filePath, 0, 0);
                    if (File.Exists(filePath) && result) DependencyService.Get<ICameraSnapShotServices>().SaveSnapShotToGalery(filePath);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        #region hash
        /// <summary>
        /// SHA-256 over the UTF-8 bytes of the input, always 32 bytes; a null string throws from
        /// Encoding.GetBytes.
        /// </summary>
        public static byte[] GetHash(string inputString)
        {
            using (var sha256 = System.Security.Cryptography.SHA256.Create())
            {
                return sha256.ComputeHash(Encoding.UTF8.GetBytes(inputString));
            }
        }

        /// <summary>
        /// Each byte becomes two uppercase hex digits, so a byte of 10 gives 0A and the result is
        /// always 64 characters.
        /// </summary>
        public static string GetHashString(string inputString)
        {
            var sb = new StringBuilder();
            foreach (byte b in GetHash(inputString))
                sb.Append(b.ToString("X2"));

            return sb.ToString();
        }
        #endregion
        /// <summary>
        /// Resets only the error text and the playing and error flags; IsLoading, Link and the
        /// player are left as they are.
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
        /// <summary>
        /// True only when a player with media has passed time 0 and no error is set.
        /// </summary>
        public bool CanExcute()
        {
            if(Player != null && Player.Media != null &&  Player.Time >0 && !IsError)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// IsDispose is set first, so the timers and SetUrlMedia see it even if a later step
        /// throws. The media is disposed before the player, and Player becomes null so later calls
        /// take their null branches.
        /// </summary>
        public void Dispose()
        {
            try
            {
                IsDispose = true;
                if (Player != null)
                {
                    Player.Stop();
                    Player.TimeChanged -= MediaPlayer_TimeChanged;
                    Player.TimeChanged -= MediaPlayer_TimeChanged;
                    Player.EncounteredError -= MediaPlayer_EncounteredError;
                    Player.SnapshotTaken -= MediaPlayer_SnapshotTaken;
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

        #endregion
        #region Private method
        /// <summary>
        /// Runs on a thread-pool task, so the property sets and the event below happen off the UI
        /// thread. A false ischeckstaus lets StartTrackStatusPlayer request the link again without
        /// starting a second pair of timers.
        /// </summary>
        private void StartCamera(bool ischeckstaus = true)
        {
            Task.Run(async () =>
            {
                var data = await _cameraService.DevicesStart(StartRequest);
                // Null, null Data or empty Data all give the same error; only the first Data entry
                // is used.
                if (data != null && data.Data != null && data.Data.Count > 0)
                {
                    var datastart = data.Data.FirstOrDefault();
                    // Status 105 with playback requests always ends in an error with no media; the
                    // event fires only if some request's user differs from the signed-in user,
                    // compared case-insensitively through ToUpper.
                    if (data.StatusCode == 105 && datastart.PlaybackRequests != null && datastart.PlaybackRequests.Count>0)
                    {
                        var userlst = datastart.PlaybackRequests.Where(x => x.User.ToUpper() != StaticSettings.User.UserName.ToUpper()).ToList();
                        if(userlst != null && userlst.Count > 0)
                        {
                            // Carries the full PlaybackRequests list, not the filtered userlst.
                            var item = new DoubleStremingPlaybackCamera
                            {
                                Channel = datastart.Channel,
                                PlaybackRequests = datastart.PlaybackRequests,
                                VehiclePlate = StartRequest.VehicleName,
                            };
                            PlayerPlaybackEvent?.Invoke(item, new EventArgs());
                        }
                        SetError("Thiết bị đang ở chế độ xem lại, quý khách vui lòng tắt xem lại để xem trực tiếp");
                    }
                    else
                    {
                        Link = datastart.Link;
                        // Only Audio == 1 sends StartTrackStatusPlayer down its audio path.
                        IsAudio = datastart.Audio == 1;
                        SetUrlMedia();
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
        /// Creates a player on the shared LibVLC with software decoding, a 16:9 aspect ratio and
        /// fullscreen set, and subscribes the time, error, snapshot and buffering handlers.
        /// </summary>
        private void InitMediaPlayer()
        {
            Player = new MediaPlayer(LibVLC)
            {
                EnableHardwareDecoding = false,
            };
            Player.TimeChanged += MediaPlayer_TimeChanged;
            Player.EncounteredError += MediaPlayer_EncounteredError;
            Player.SnapshotTaken += MediaPlayer_SnapshotTaken;
            Player.Buffering += Player_Buffering;
            Player.AspectRatio = "16:9";
            Player.Fullscreen = true;
        }

        private void MediaPlayer_SnapshotTaken(object sender, MediaPlayerSnapshotTakenEventArgs e)
        {
            var result = File.Exists(e.Filename);
        }

        /// <summary>
        /// Only the first positive time while IsPlaying is false changes state; once IsPlaying is
        /// true, later events skip the block.
        /// </summary>
        private void MediaPlayer_TimeChanged(object sender, MediaPlayerTimeChangedEventArgs e)
        {
            if (e.Time > 0 && !IsPlaying)
            {
                IsPlaying = true;
                IsLoading = false;
                IsError = false;
            }
        }
        private void MediaPlayer_EndReached(object sender, EventArgs e)
        {
        }
        private void MediaPlayer_EncounteredError(object sender, EventArgs e)
        {
        }
        private void Player_Buffering(object sender, MediaPlayerBufferingEventArgs e)
        {
            CacheBuffering = e.Cache;
        }
        /// <summary>
        /// IsError is cleared once a player and a non-empty Link exist, but media opens only if the
        /// model is not disposed. Because SetError empties Link, retries from the status timer do
        /// nothing after an error. A malformed link rejected by Uri is logged.
        /// </summary>
        private void SetUrlMedia()
        {
            try
            {
                if (Player != null && !string.IsNullOrEmpty(Link))
                {
                    IsError = false;
                    if(Player != null && !IsDispose)
                    {
                        SetPlayerOption();
                    }
                }
            }
            catch(Exception ex)
            {
                Logger.WriteError("SetMedia", ex);
            }
        }
        
        /// <summary>
        /// Each call builds a fresh Media from Link and adds its VLC options (late-frame dropping,
        /// frame skipping, any hardware codec, RTSP over TCP, loop-filter skipping) before Play,
        /// which is when they apply.
        /// </summary>
        private void SetPlayerOption()
        {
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
        /// Emptying Link keeps SetUrlMedia from reopening the stream. Stop is queued to the thread
        /// pool, while the media is disposed and cleared on the calling thread.
        /// </summary>
        private void SetError(string errMessenger)
        {
            try
            {
                Link = string.Empty;
                IsError = true;
                IsLoading = false;
                IsPlaying = false;
                ErrorMessenger = errMessenger;
                if(Player != null)
                {
                    ThreadPool.QueueUserWorkItem(r => Player?.Stop());
                    Player?.Media?.Dispose();
                    Player.Media = null;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        #region refresh input status
        /// <summary>
        /// Polls device info for the vehicle name. A missing or non-StreamDevice result, or null
        /// Channels, sets the same error as a failed start; Net 13 or 18 clears TitleLoading, and
        /// any other Net shows a waiting message.
        /// </summary>
        private void GetDeviceInfoStatus()
        {
            Task.Run(async () =>
            {
                var result = await _cameraService.GetDevicesInfo(new StreamDeviceRequest
                {
                    ConditionType = 2,
                    ConditionValues = new List<string>{ StartRequest.VehicleName },
                    Source = 3,
                    User = StaticSettings.User.UserName,
                    SessionID = StaticSettings.SessionID
                });
                if (result != null && result is StreamDevice data)
                {
                    if(data != null)
                    {
                        if( data.Channels != null)
                        {
                            if(data.Net == 13 || data.Net == 18)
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
                }
                else
                {
                    SetError("Thiết bị chưa online hoặc không tồn tại");
                }
                
            });
        }
        #endregion

        /// <summary>
        /// The counter is a local captured by the timer, so each call counts on its own. Example:
        /// with CameraStartDelay 5 and CameraStartRepeatCount 3, polls run at about 5, 10 and 15
        /// seconds. If the third tick still finds no playback, it sets the connection error and the
        /// timer stops; playback or disposal stops it sooner.
        /// </summary>
        private void StartTrackDeviceStatus()
        {
            int maxcheckstatus = 0;
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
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
                        return (maxcheckstatus != MobileSettingHelper.CameraStartRepeatCount && !IsPlaying && !IsDispose);
                    });
                });
                
            }
            catch (Exception ex)
            {
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
            }

        }

        /// <summary>
        /// Checks every second. When VLC reports Playing, the model is marked as playing. Until
        /// then, a tick that finds VLC neither opening nor buffering reopens the link through
        /// SetUrlMedia.
        /// </summary>
        private void StartTrackStatusPlayer()
        {
            // The timer ends on the first tick that returns with IsPlaying or IsDispose true.
            IsLoading = true;
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (!IsPlaying && Player != null && Player.State == VLCState.Playing && !IsDispose)
                {
                    // With audio, the flags are set on the main thread; after CameraStartAutoDelay
                    // the link is requested again through StartCamera(false), so no new timers
                    // start.
                    if (IsAudio)
                    {
                        Device.BeginInvokeOnMainThread(async() =>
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
                else if (Player != null && Player.State != VLCState.Opening && Player.State != VLCState.Buffering && Player.State != VLCState.Playing)
                {
                    SetUrlMedia();
                }

                return (!IsPlaying && !IsDispose);
            });
        }
        /// <summary>
        /// Runs Dispose, so a model that is collected without being disposed still stops and frees
        /// its player.
        /// </summary>
        ~CameraPlayerModel()
        {
            Dispose();
        }
        #endregion

    }
    /// <summary>
    /// Sender of PlayerPlaybackEvent: the vehicle plate, the device's channel and its playback
    /// requests.
    /// </summary>
    public class DoubleStremingPlaybackCamera{
        public string VehiclePlate { get; set; }
        public int Channel { get; set; }
        public List<PlaybackUserRequest> PlaybackRequests { get; set; }
    }
}
