/*
 * Drives a multi-channel playback screen for one vehicle over one day. Initialize reads the
 * vehicle and the day range, and GetCamera fetches the vehicle's channels and its recorded clips,
 * then starts one CameraPlaybackPlayerModel per channel that has a clip. The clip list in
 * listRestream is the shared source from which GoNextVideo and ReloadSelectedChannel later rebuild
 * the players. Each rebuild first records every current player's channel and start, then disposes
 * all players and creates new ones. Player end events trigger GoNextVideo once every player has
 * stopped, while chart intervals and the current address load alongside.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using BriviRel.Core.Helpers;
using BriviRel.Core.Helpers.Media;
using BriviRel.Core.Models;
using BriviRel.Core.Resources;
using BriviRel.Core.Views;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities;
using LibVLCSharp.Shared;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels.Camera.PlaybackVideo
{
    /// <summary>
    /// Each CameraPlayers rebuild replaces the whole collection rather than editing it. The old
    /// players must be released through ClearAllMediaPlayer before the field is overwritten.
    /// </summary>
    public class VideoPlaybackMediaMutipleChannelViewModel : ViewModelBase
    {
        #region Fields

        private readonly IStreamCameraService _streamCameraService;
        private readonly IGeocodeService _geocodeService;

        /// <summary>
        /// Channel list of the vehicle from GetListVehicleChannel. GetCamera and GoNextVideo
        /// iterate its VehicleChannels, and ReloadSelectedChannel looks channel names up in it.
        /// </summary>
        VehicleListChannelResponse vehicleChannelInfo = new VehicleListChannelResponse();
        /// <summary>
        /// Interval lists for the day's chart, filled by GetChartData with Channel set to 0 on
        /// every entry.
        /// </summary>
        List<AppVideoTimeInfor> deviceTimes = new List<AppVideoTimeInfor>();
        List<AppVideoTimeInfor> cloudTimes = new List<AppVideoTimeInfor>();
        CameraLookUpVehicleModel vehicle;
        private readonly Interfaces.IScreenOrientServices _screenOrientServices;

        DateTime dayStart;
        DateTime dayEnd;
        /// <summary>
        /// When true, Cam_PlayerStreamEndEvent moves all channels to their next clips once every
        /// player has stopped.
        /// </summary>
        bool isAutoViewNextVideo = true;
        string currentTime;
        string currentAddress;

        /// <summary>
        /// Every clip returned for the day, across all channels. The three rebuild methods pick
        /// each channel's clip from it, so it must be loaded before GoNextVideo or
        /// ReloadSelectedChannel can start anything.
        /// </summary>
        List<RestreamVideoTimeInfo> listRestream = new List<RestreamVideoTimeInfo>();
        /// <summary>
        /// Channel numbers currently shown. GetCamera and GoNextVideo reset it to the channels they
        /// started, UpdateMultiCombobox replaces it from the picker, and SelectVehicleChannel
        /// passes it back as the preselection.
        /// </summary>
        List<int> selectedChannel = new List<int>();
        ObservableCollection<CameraPlaybackPlayerModel> cameraPlayers;
        CameraPlaybackPlayerModel selectedItem;

        /// <summary>
        /// MinTime and MaxTime bound the chart to the calendar day of DayStart, as set in
        /// Initialize.
        /// </summary>
        DateTime maxTime;
        DateTime minTime;
        bool isMediaFullScreen;
        bool isRotate;
        /// <summary>
        /// Number of players counted as ended in the last end event; it is reset to 0 after a
        /// switch to the next clips.
        /// </summary>
        int countEndVideo;
        public VideoPlaybackMediaMutipleChannelPage page;
        /// <summary>
        /// Token of the pending trackball work. TrackballCreated cancels it before creating a new
        /// one, so only the most recent trackball request stays live.
        /// </summary>
        private CancellationTokenSource cts;

        #endregion

        #region Properties

        public CameraLookUpVehicleModel Vehicle { get => vehicle; set => SetProperty(ref vehicle, value); }
        public DateTime DayStart { get => dayStart; set => SetProperty(ref dayStart, value); }
        public DateTime DayEnd { get => dayEnd; set => SetProperty(ref dayEnd, value); }

        public string CurrentTime { get => currentTime; set => SetProperty(ref currentTime, value); }
        public string CurrentAddress { get => currentAddress; set => SetProperty(ref currentAddress, value); }

        public VehicleListChannelResponse VehicleChannelInfo { get => vehicleChannelInfo; set => SetProperty(ref vehicleChannelInfo, value); }
        public ObservableCollection<CameraPlaybackPlayerModel> CameraPlayers { get => cameraPlayers; set => SetProperty(ref cameraPlayers, value); }
        public CameraPlaybackPlayerModel SelectedItem { get => selectedItem; set => SetProperty(ref selectedItem, value); }


        public List<AppVideoTimeInfor> DeviceTimes { get => deviceTimes; set => SetProperty(ref deviceTimes, value); }
        public List<AppVideoTimeInfor> CloudTimes { get => cloudTimes; set => SetProperty(ref cloudTimes, value); }


        public DateTime MaxTime { get => maxTime; set => SetProperty(ref maxTime, value); }
        public DateTime MinTime { get => minTime; set => SetProperty(ref minTime, value); }
        public bool IsMediaFullScreen { get => isMediaFullScreen; set => SetProperty(ref isMediaFullScreen, value); }
        public bool IsRotate { get => isRotate; set => SetProperty(ref isRotate, value); }

        public bool IsAutoViewNextVideo { get => isAutoViewNextVideo; set => SetProperty(ref isAutoViewNextVideo, value); }

        public DelegateCommand<object> ReLoadCameraCommand { get; set; }
        public DelegateCommand SelectVehicleChannelCommand { get; set; }
        public DelegateCommand<object> SelectPlaybackChannelCommand { get; set; }
        public DelegateCommand<ChartTrackballCreatedEventArgs> TrackballCreatedCommand { get; set; }
        #endregion

        #region Constructor

        public VideoPlaybackMediaMutipleChannelViewModel(
            INavigationService navigationService,
            IGeocodeService geocodeService,
            IStreamCameraService streamCameraService,
            Interfaces.IScreenOrientServices screenOrientServices)
            : base(navigationService)
        {
            this._streamCameraService = streamCameraService;
            this._geocodeService = geocodeService;
            this._screenOrientServices = screenOrientServices;

            // These three subscriptions are removed in OnDestroy, so each handler is attached once
            // per view model.
            EventAggregator.GetEvent<Helpers.ReceiveSendCarEvent>().Subscribe(OnReceiveSendCarSignalR);
            EventAggregator.GetEvent<Helpers.UserMessageCameraEvent>().Subscribe(UserMessageCamera);
            EventAggregator.GetEvent<SelectMultiComboboxEvent>().Subscribe(UpdateMultiCombobox);


            ReLoadCameraCommand = new DelegateCommand<object>(ReLoadCamera);
            SelectVehicleChannelCommand = new DelegateCommand(SelectVehicleChannel);
            SelectPlaybackChannelCommand = new DelegateCommand<object>(SelectPlaybackChannel);
            TrackballCreatedCommand = new DelegateCommand<ChartTrackballCreatedEventArgs>(TrackballCreated);

        }

        #endregion

        #region Overrides

        /// <summary>
        /// Nothing is loaded unless all three navigation parameters are present with the expected
        /// types. LibVLC's native core is initialized here, before any player is created in
        /// GetCamera.
        /// </summary>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            LibVLCSharp.Shared.Core.Initialize();

            Title = "Xem lại nhiều video";
            if (parameters.TryGetValue("PlaybackVideoVehicle", out CameraLookUpVehicleModel model)
                && parameters.TryGetValue("PlaybackVideoDayStart", out DateTime dayStart)
                && parameters.TryGetValue("PlaybackVideoDayEnd", out DateTime dayEnd))
            {
                this.Vehicle = model;

                this.DayStart = dayStart;
                this.DayEnd = dayEnd;

                // For a DayStart of 08:30, MinTime becomes 00:00:00 and MaxTime 23:59:59 of that
                // same day, regardless of DayEnd.
                this.MaxTime = this.DayStart.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
                this.MinTime = this.DayStart.Date;

                GetCamera();
            }

        }

        public override void OnDestroy()
        {
            // Unregister the event when muster page is destroyed
            EventAggregator.GetEvent<Helpers.ReceiveSendCarEvent>().Unsubscribe(OnReceiveSendCarSignalR);
            EventAggregator.GetEvent<Helpers.UserMessageCameraEvent>().Unsubscribe(UserMessageCamera);
            EventAggregator.GetEvent<SelectMultiComboboxEvent>().Unsubscribe(UpdateMultiCombobox);
            // Disposes every live player, so no playback continues after the page is gone.
            ClearAllMediaPlayer();
        }
        #endregion

        #region Execute
        /// <summary>
        /// Debounces trackball moves. Each call cancels the previous token and hands a new one to
        /// RunOnBackground, and the background step waits 100 ms before collecting the
        /// AppVideoTimeInfor data points under the trackball.
        /// </summary>
        private void TrackballCreated(ChartTrackballCreatedEventArgs e)
        {
            SafeExecute(() =>
            {
                if (e.ChartPointsInfo != null && e.ChartPointsInfo.Count > 0)
                {
                    if (cts != null)
                    {
                        cts.Cancel();
                    }
                    cts = new CancellationTokenSource();
                    var dataViewModel = e.ChartPointsInfo[0];
                    this.RunOnBackground(async () =>
                    {
                        await Task.Delay(100);
                        if (cts.IsCancellationRequested)
                        {
                            return null;
                        }
                        return e.ChartPointsInfo.Select(c => c.DataPoint).Cast<AppVideoTimeInfor>().ToList();
                    }, (result) =>
                    {

                    }, null, null, cts);
                }
            });
        }

        /// <summary>
        /// Switches the highlighted player. This only happens when the tapped player's plate is in
        /// StaticSettings.ListVehicleOnline; the switch then refreshes the address from that online
        /// record.
        /// </summary>
        private void SelectPlaybackChannel(object arg)
        {
            SafeExecute(() =>
            {
                if (arg != null)
                {
                    var selected = arg as CameraPlaybackPlayerModel;
                    if (selected != null)
                    {
                        // A plate missing from the online list leaves the selection unchanged.
                        var match = StaticSettings.ListVehicleOnline.FirstOrDefault(x => x.VehiclePlate == selected.VehiclePlate);
                        if (match != null)
                        {
                            SelectedItem.IsSelected = false;
                            SelectedItem = selected;
                            if (SelectedItem != null)
                            {
                                SelectedItem.IsSelected = true;
                            }
                            UpdateTimeAndLocation(match);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Opens the multi-select picker over all channels of the vehicle. The chosen keys come
        /// back through SelectMultiComboboxEvent into UpdateMultiCombobox.
        /// </summary>
        private void SelectVehicleChannel()
        {
            SafeExecute(async () =>
            {
                List<ComboboxRequest> items = new List<ComboboxRequest>();
                foreach (var item in this.VehicleChannelInfo.VehicleChannels)
                {
                    items.Add(new ComboboxRequest
                    {
                        Key = item.Channel,
                        Value = item.ChannelName
                    });
                }

                // The current selection is sent as boxed ints so the picker opens with those
                // channels already ticked. An empty selection sends an empty array.
                object[] Datas = new object[] { };
                if (selectedChannel != null && selectedChannel.Any())
                {
                    Datas = selectedChannel.Select(x => (object)x).ToArray();
                }

                var param = new NavigationParameters
                {
                    { "dataCombobox", items},
                    { "ComboboxType", (int)ComboboxView.MultiSelect},
                    { "Title", MobileResource.Common_Label_Select_Channel},
                    { "SelectedDatas", Datas}
                };

                await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxMultiSelectPage", param, true, true);
            });
        }

        /// <summary>
        /// Picker keys are parsed back to channel numbers. An empty or null result keeps the
        /// previous selection, but the players are still rebuilt from it.
        /// </summary>
        public override void UpdateMultiCombobox(ComboboxMultiResponse param)
        {
            var data = param.ListData;
            if (data != null && data.Count > 0)
            {
                this.selectedChannel = new List<int>();

                foreach (var item in data)
                {
                    selectedChannel.Add(int.Parse(item.Key.ToString()));
                }
            }
            // Restarts the players for the chosen channels, continuing each from its current
            // position.
            ReloadSelectedChannel();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Loads channels and clips and starts the first set of players under a progress HUD. Any
        /// exception is logged and leaves the screen as it was.
        /// </summary>
        private async void GetCamera()
        {
            using (var hud = new HUDService())
            {
                try
                {
                    var result = await _streamCameraService.GetListVehicleChannel(
                        new VehicleListChannelRequest()
                        {
                            AppID = (int)App.AppType,
                            LanguageID = (int)(Settings.CurrentLanguage == Utilities.CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English),
                            ListVehiclePlate = new List<string> { Vehicle.VehiclePlate },
                            XNCode = CurrentXNCode
                        });

                    if (result != null && result.Any())
                    {
                        // Not awaited: the chart data loads concurrently with the clip request
                        // below.
                        GetChartData();

                        this.VehicleChannelInfo = result.FirstOrDefault();

                        // One request covers the whole DayStart–DayEnd range. Clips for every
                        // channel come back in a single list, and each entry carries its own
                        // Channel.
                        var restreamResult = await _streamCameraService.GetListVideoPlayback(
                                                           new CameraPlaybackInfoRequest()
                                                           {
                                                               XnCode = CurrentXNCode,
                                                               VehiclePlate = Vehicle.VehiclePlate,
                                                               Channel = 0,
                                                               CompanyID = CurrentComanyID,
                                                               FromDate = DayStart,
                                                               ToDate = DayEnd,
                                                               LanguageID = (int)(Settings.CurrentLanguage == Utilities.CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English),
                                                           });

                        this.listRestream = restreamResult;
                        if (listRestream != null && listRestream.Any())
                        {
                            this.selectedChannel.Clear();
                            this.CameraPlayers = new ObservableCollection<CameraPlaybackPlayerModel>();
                            foreach (var channel in this.VehicleChannelInfo.VehicleChannels)
                            {
                                // Picks this channel's clip whose start is nearest to DayStart,
                                // before or after. With DayStart 08:00 and clips at 07:50 and
                                // 08:20, the 07:50 clip wins (10 min against 20 min).
                                var chanelVehicle = this.listRestream.OrderBy(t => Math.Abs((t.StartTime - DayStart).Ticks)).FirstOrDefault(s => s.Channel == channel.Channel);
                                if (chanelVehicle != null)
                                {
                                    var cameraVehicle = new CameraPlaybackPlayerModel(_streamCameraService);
                                    cameraVehicle.ChannelName = channel.ChannelName;
                                    // Removing before adding keeps exactly one subscription per
                                    // handler, attached before the start, whose refusal may come
                                    // back first.
                                    cameraVehicle.PlayerStreamEvent -= Cam_PlayerStreamEvent;
                                    cameraVehicle.PlayerStreamEvent += Cam_PlayerStreamEvent;

                                    cameraVehicle.PlayerStreamEndEvent -= Cam_PlayerStreamEndEvent;
                                    cameraVehicle.PlayerStreamEndEvent += Cam_PlayerStreamEndEvent;
                                    cameraVehicle.StartCamera(new PlaybackStartRequest
                                    {
                                        Channel = channel.Channel,
                                        CustomerID = CurrentXNCode,
                                        Source = CameraSource.APP,
                                        StartTime = chanelVehicle.StartTime,
                                        EndTime = chanelVehicle.EndTime,
                                        VehicleName = Vehicle.VehiclePlate,
                                        User = UserInfo.UserName,
                                        SessionID = StaticSettings.SessionID
                                    });
                                    this.CameraPlayers.Add(cameraVehicle);
                                    // Only channels that actually got a clip enter
                                    // selectedChannel, so the picker later preselects exactly the
                                    // started channels.
                                    this.selectedChannel.Add(channel.Channel);
                                }
                            }

                            // Set default selected
                            this.SelectedItem = this.CameraPlayers.FirstOrDefault();
                            // The header shows the selected player's start time and end date-time.
                            this.CurrentTime = $"{this.SelectedItem.DayStart.FormatTime()} - {this.SelectedItem.DayEnd.FormatDateTime()}";
                            RaisePropertyChanged(nameof(CameraPlayers));
                        }
                    }

                    // The address is refreshed even when no clips were found, as long as the
                    // vehicle is online.
                    var vehicleOnline = StaticSettings.ListVehicleOnline.FirstOrDefault(x => x.VehiclePlate == Vehicle.VehiclePlate);
                    if (vehicleOnline != null)
                    {
                        UpdateTimeAndLocation(vehicleOnline);
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteError(ex);
                }
            }
        }

        /// <summary>
        /// Advances every channel to its following clip. Each player's channel and DayStart are
        /// recorded before the players are disposed, and the new set is then built from
        /// listRestream.
        /// </summary>
        private void GoNextVideo()
        {
            using (var hud = new HUDService())
            {
                try
                {
                    if (listRestream != null && listRestream.Any())
                    {
                        List<(int Channel, DateTime StartTime)> dateTimes = new List<(int Channel, DateTime StartTime)>();
                        foreach (var item in this.CameraPlayers)
                        {
                            dateTimes.Add((item.Channel, item.DayStart));
                        }

                        ClearAllMediaPlayer();
                        this.CameraPlayers = new ObservableCollection<CameraPlaybackPlayerModel>();
                        this.selectedChannel.Clear();

                        // Iterates all channels of the vehicle, not only selectedChannel.
                        // selectedChannel is then rebuilt from whichever channels received a next
                        // clip.
                        foreach (var channel in this.VehicleChannelInfo.VehicleChannels)
                        {
                            // A channel with no current player yields the default tuple, whose
                            // StartTime is DateTime.MinValue. That channel then gets its earliest
                            // clip.
                            var dateTimeCurrent = dateTimes.FirstOrDefault(s => s.Channel == channel.Channel);
                            // Among this channel's clips that start strictly after the current
                            // start, the nearest one wins. With the current clip at 09:00 and
                            // later clips at 09:10 and 09:40, the 09:10 clip is chosen; a channel
                            // with no later clip gets no player.
                            var chanelVehicle = this.listRestream.OrderBy(t => Math.Abs((t.StartTime - dateTimeCurrent.StartTime).Ticks))
                                .FirstOrDefault(s => s.Channel == channel.Channel && (dateTimeCurrent.StartTime < s.StartTime));
                            if (chanelVehicle != null)
                            {
                                var cameraVideo = new CameraPlaybackPlayerModel(_streamCameraService);
                                cameraVideo.ChannelName = channel.ChannelName;
                                cameraVideo.PlayerStreamEvent -= Cam_PlayerStreamEvent;
                                cameraVideo.PlayerStreamEvent += Cam_PlayerStreamEvent;

                                cameraVideo.PlayerStreamEndEvent -= Cam_PlayerStreamEndEvent;
                                cameraVideo.PlayerStreamEndEvent += Cam_PlayerStreamEndEvent;
                                cameraVideo.StartCamera(new PlaybackStartRequest
                                {
                                    Channel = channel.Channel,
                                    CustomerID = CurrentXNCode,
                                    Source = CameraSource.APP,
                                    StartTime = chanelVehicle.StartTime,
                                    EndTime = chanelVehicle.EndTime,
                                    VehicleName = Vehicle.VehiclePlate,
                                    User = UserInfo.UserName,
                                    SessionID = StaticSettings.SessionID
                                });
                                this.CameraPlayers.Add(cameraVideo);
                                this.selectedChannel.Add(channel.Channel);
                            }
                        }

                        // Set default selected
                        this.SelectedItem = this.CameraPlayers.FirstOrDefault();
                        this.CurrentTime = $"{this.SelectedItem.DayStart.FormatTime()} - {this.SelectedItem.DayEnd.FormatDateTime()}";
                        RaisePropertyChanged(nameof(CameraPlayers));
                    }

                    var vehicleOnline = StaticSettings.ListVehicleOnline.FirstOrDefault(x => x.VehiclePlate == Vehicle.VehiclePlate);
                    if (vehicleOnline != null)
                    {
                        UpdateTimeAndLocation(vehicleOnline);
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteError(ex);
                }
            }
        }

        private void Cam_PlayerStreamEndEvent(object sender, EventArgs e)
        {
            // Raised on the ended player's LibVLC thread, where disposing that player would
            // deadlock, so the ends are counted and the players replaced on the UI thread, one end
            // at a time. Two channels ending together then switch once: the later end comes from a
            // player already replaced and is ignored.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (!this.CameraPlayers.Contains(sender as CameraPlaybackPlayerModel))
                    {
                        return;
                    }
                    // Go to next video
                    countEndVideo = this.CameraPlayers.Count(s => !s.IsPlaying && !s.IsError && !s.IsLoading);
                    if (IsAutoViewNextVideo && countEndVideo == this.CameraPlayers.Count)
                    {
                        GoNextVideo();
                        countEndVideo = 0;
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteError(ex);
                }
            });
        }

        /// <summary>
        /// Rebuilds players for exactly the channels in selectedChannel, each continuing from where
        /// its previous player started. selectedChannel itself is left unchanged here.
        /// </summary>
        private void ReloadSelectedChannel()
        {
            try
            {
                if (selectedChannel != null)
                {
                    // Snapshot taken before ClearAllMediaPlayer, because the old players are
                    // disposed and the collection replaced right after.
                    List<(int Channel, DateTime StartTime)> dateTimes = new List<(int Channel, DateTime StartTime)>();
                    foreach (var item in this.CameraPlayers)
                    {
                        dateTimes.Add((item.Channel, item.DayStart));
                    }

                    ClearAllMediaPlayer();
                    this.CameraPlayers = new ObservableCollection<CameraPlaybackPlayerModel>();
                    foreach (var channel in this.selectedChannel)
                    {
                        // A newly chosen channel has no entry here, so its StartTime is
                        // DateTime.MinValue and the filter below selects its earliest clip.
                        var dateTimeCurrent = dateTimes.FirstOrDefault(s => s.Channel == channel);
                        // Search item from time
                        var chanelVehicle = this.listRestream.OrderBy(t => t.StartTime)
                            .FirstOrDefault(s => s.Channel == channel && s.StartTime >= dateTimeCurrent.StartTime);

                        if (chanelVehicle != null)
                        {
                            var cameraVehicle = new CameraPlaybackPlayerModel(_streamCameraService);
                            // The channel name comes from the vehicle's channel list, because
                            // selectedChannel holds only numbers.
                            cameraVehicle.ChannelName = this.VehicleChannelInfo.VehicleChannels.Find(v => v.Channel == channel).ChannelName;
                            cameraVehicle.PlayerStreamEvent -= Cam_PlayerStreamEvent;
                            cameraVehicle.PlayerStreamEvent += Cam_PlayerStreamEvent;

                            cameraVehicle.PlayerStreamEndEvent -= Cam_PlayerStreamEndEvent;
                            cameraVehicle.PlayerStreamEndEvent += Cam_PlayerStreamEndEvent;
                            cameraVehicle.StartCamera(new PlaybackStartRequest
                            {
                                Channel = channel,
                                CustomerID = CurrentXNCode,
                                Source = CameraSource.APP,
                                StartTime = chanelVehicle.StartTime,
                                EndTime = chanelVehicle.EndTime,
                                VehicleName = Vehicle.VehiclePlate,
                                User = UserInfo.UserName,
                                SessionID = StaticSettings.SessionID
                            });
                            this.CameraPlayers.Add(cameraVehicle);
                        }
                    }

                    // Set default selected
                    this.SelectedItem = this.CameraPlayers.FirstOrDefault();
                    this.CurrentTime = $"{this.SelectedItem.DayStart.FormatTime()} - {this.SelectedItem.DayEnd.FormatDateTime()}";
                    RaisePropertyChanged(nameof(CameraPlayers));
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex);
            }
        }

        /// <summary>
        /// This event passes its payload as sender: a list of StreamUserRequest. The popup
        /// navigation is marshalled to the main thread and carries a new Vehicle built from the
        /// current vehicle's id, plate and private code.
        /// </summary>
        private void Cam_PlayerStreamEvent(object sender, EventArgs e)
        {
            SafeExecute(() =>
            {
                var lstUser = (List<StreamUserRequest>)sender;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var navigationParams = new NavigationParameters
                    {
                        { "StreamUser", new Tuple<Vehicle, List<StreamUserRequest>>(new Vehicle() { VehicleId = Vehicle.VehicleId, VehiclePlate = Vehicle.VehiclePlate, PrivateCode = Vehicle.PrivateCode }, lstUser) }
                    };
                    await NavigationService.NavigateAsync("StreamUserMessagePopup", navigationParams);
                });
            });
        }

        /// <summary>
        /// Live position pushes for other vehicles are ignored. The plates are compared
        /// case-insensitively by upper-casing both.
        /// </summary>
        private void OnReceiveSendCarSignalR(VehicleOnline message)
        {
            if (Vehicle != null && (!string.IsNullOrEmpty(Vehicle.VehiclePlate) &&
                Vehicle.VehiclePlate.ToUpper().Equals(message.VehiclePlate.ToUpper())))
            {
                UpdateTimeAndLocation(message);
            }
        }

        /// <summary>
        /// Loads the day's recorded intervals for the chart. It merges every entry into channel 0,
        /// so the chart draws one row of device intervals and one row of cloud intervals.
        /// </summary>
        private async void GetChartData()
        {
            try
            {
                var request = new CameraRestreamRequest()
                {
                    CustomerId = CurrentXNCode,
                    VehicleNames = Vehicle.VehiclePlate,
                    Date = DayStart.Date,
                    LanguageID = (int)(Settings.CurrentLanguage == Utilities.CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English)
                };
                var result = await _streamCameraService.GetVehiclesChartDataByDate(request);
                if (result != null && result.Count > 0)
                {
                    foreach (var item in result)
                    {
                        // An empty list is given one placeholder entry on channel 1, so the Max
                        // over channels below has an element to read.
                        if (item.DeviceTimes == null || item.DeviceTimes.Count == 0)
                        {
                            item.DeviceTimes = FixEmptyData();
                        }

                        if (item.CloudTimes == null || item.CloudTimes.Count == 0)
                        {
                            item.CloudTimes = FixEmptyData();
                        }
                        // Parameters are swapped in the comparer, so both lists end up sorted by
                        // Channel in descending order.
                        item.DeviceTimes.Sort((y, x) => x.Channel.CompareTo(y.Channel));
                        item.CloudTimes.Sort((y, x) => x.Channel.CompareTo(y.Channel));

                        // The row height scales with the highest channel. A maximum channel of 4
                        // gives 55 × 4 = 220, and a placeholder-only list gives 55.
                        item.Height = 55 * item.DeviceTimes.Max(x => x.Channel);
                    }

                    result.Sort((x, y) => string.Compare(x.VehiclePlate, y.VehiclePlate));

                    // After sorting by plate, only the first vehicle's data feeds the chart.
                    var chartData = result.FirstOrDefault();
                    if (chartData != null)
                    {
                        List<AppVideoTimeInfor> deviceTimesNomarlization = new List<AppVideoTimeInfor>();
                        foreach (var item in chartData.DeviceTimes)
                        {
                            // Device intervals with an identical start and end are kept once. For
                            // example, channels 1 and 2 both recording 10:00–10:05 yield a single
                            // entry.
                            if (!deviceTimesNomarlization.Exists(s => s.StartTime == item.StartTime && s.EndTime == item.EndTime))
                            {
                                deviceTimesNomarlization.Add(new AppVideoTimeInfor
                                {
                                    StartTime = item.StartTime,
                                    EndTime = item.EndTime,
                                    Channel = 0,
                                    ChannelName = string.Empty
                                });
                            }
                        }

                        List<AppVideoTimeInfor> cloudTimesNomarlization = new List<AppVideoTimeInfor>();
                        foreach (var item in chartData.CloudTimes)
                        {
                            // Cloud intervals are checked against the device list built above. A
                            // cloud interval that exactly matches a device interval is dropped,
                            // and the rest are kept as they come.
                            if (!deviceTimesNomarlization.Exists(s => s.StartTime == item.StartTime && s.EndTime == item.EndTime))
                            {
                                cloudTimesNomarlization.Add(new AppVideoTimeInfor
                                {
                                    StartTime = item.StartTime,
                                    EndTime = item.EndTime,
                                    Channel = 0,
                                    ChannelName = string.Empty
                                });
                            }
                        }
                        DeviceTimes = deviceTimesNomarlization;
                        CloudTimes = cloudTimesNomarlization;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex);
            }
        }

        /// <summary>
        /// Placeholder list with one channel-1 entry labelled with the localized channel text. Its
        /// StartTime and EndTime are left at their defaults.
        /// </summary>
        private List<AppVideoTimeInfor> FixEmptyData()
        {
            return new List<AppVideoTimeInfor>()
            {
                  new AppVideoTimeInfor()
                { Channel = 1, ChannelName = MobileResource.Camera_Lable_Channel + " " + 1.ToString()}
            };
        }

        /// <summary>
        /// Every player is unhooked before it is cleared and disposed, so a disposed player no
        /// longer calls into this view model through these handlers. A null collection, as before
        /// GetCamera finishes, is skipped.
        /// </summary>
        private void ClearAllMediaPlayer()
        {
            if (this.CameraPlayers != null)
            {
                foreach (var camera in this.CameraPlayers)
                {
                    camera.PlayerStreamEvent -= Cam_PlayerStreamEvent;
                    camera.PlayerStreamEndEvent -= Cam_PlayerStreamEndEvent;
                    camera.Clear();
                    camera.Dispose();
                }
            }
        }

        /// <summary>
        /// Only CurrentAddress changes here. The coordinates are reverse-geocoded in the
        /// background, and an empty or null result keeps the previous address.
        /// </summary>
        private void UpdateTimeAndLocation(VehicleOnline vehicleOnline)
        {
            try
            {
                this.RunOnBackground(async () =>
                {
                    return await _geocodeService.GetAddressByLatLng(CurrentComanyID, vehicleOnline.Lat.ToString(), vehicleOnline.Lng.ToString());
                }, (result) =>
                {
                    if (result != null && !string.IsNullOrEmpty(result))
                    {
                        CurrentAddress = result;
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.WriteError(MethodInfo.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Retries a player only when it is in error and not playing. Taps on healthy players do
        /// nothing.
        /// </summary>
        private void ReLoadCamera(object arg)
        {
            SafeExecute(() =>
            {
                if (arg != null)
                {
                    var vehicle = arg as CameraPlaybackPlayerModel;

                    if (vehicle != null)
                    {
                        if (vehicle.IsError && !vehicle.IsPlaying)
                        {
                            vehicle.ReloadCameraError();
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Server messages for the camera are shown as an alert on the main thread, since the event
        /// can arrive from any thread.
        /// </summary>
        private void UserMessageCamera(string message)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await PageDialog.DisplayAlertAsync(MobileResource.Common_Label_Notification, message, MobileResource.Common_Button_Close);
            });
        }

        #endregion
    }
}
