/*
 * Plays several live vehicle camera channels side by side and controls them. Navigation brings in
 * either one looked-up vehicle, whose channel list is fetched from the stream service and
 * filtered, or a ready list of vehicles with their channels. Each chosen channel becomes a
 * CameraPlayerModel that is started and placed in ItemsSource. ListSelectedVehicleChannel and
 * ItemsSource are the shared state: a one-second timer counts TotalTime down and pings the playing
 * channels to extend them, the command handlers act on SelectedItem, and incoming vehicle updates
 * refresh its time and address. OnDestroy unsubscribes the events, stops each vehicle's session,
 * disposes the players and then the timer.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Interfaces;
using BriviRel.Core.Models;
using BriviRel.Core.Resources;
using BriviRel.Core.Views;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Entities.RequestEntity;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// Prism runs Initialize before OnNavigatedTo on first navigation, so the timer and the player
    /// library are ready before any camera is created.
    /// </summary>
    public class MonitorVideoListViewModel : ViewModelBase
    {
        private readonly IStreamCameraService _streamCameraService;
        private readonly IGeocodeService _geocodeService;
        public MonitorVideoListPage page;
        private readonly IScreenOrientServices _screenOrientServices;
        #region --- Fields ---
        /// <summary>
        /// Vehicles and channels on screen. It is passed to the add page, stopped per vehicle in
        /// StopSession, and has to be non-empty for the timer to ping.
        /// </summary>
        private List<VehicleListChannelResponse> ListSelectedVehicleChannel = new List<VehicleListChannelResponse>();
        /// <summary>
        /// Ticks every 1000 ms on a thread-pool thread, because no synchronizing object is set.
        /// </summary>
        private System.Timers.Timer timer;
        private ObservableCollection<CameraPlayerModel> itemsSource = new ObservableCollection<CameraPlayerModel>();
        /// <summary>
        /// Set while the "used by another user" popup is open, so that later playback events show
        /// no second popup.
        /// </summary>
        private bool IsShowMessageError;

        /// <summary>
        /// Countdown start in timer ticks (600 ticks of one second each), also sent as Duration in
        /// every start request.
        /// </summary>
        int MaxTimeCameraRemain = 600;

        /// <summary>
        /// SelectVehicleChannel clears IsSelected on the item it replaces. Each path that picks a
        /// new item sets IsSelected on it.
        /// </summary>
        private CameraPlayerModel selectedItem;
        public ObservableCollection<CameraPlayerModel> ItemsSource 
        { 
            get { return itemsSource; } 
            set 
            { 
                SetProperty(ref itemsSource, value); 
            } 
        }
        public CameraPlayerModel SelectedItem 
        {
            get { return selectedItem; }
            set
            {
                SetProperty(ref selectedItem, value);
            }
        }

        private int totalTime = 0;
        /// <summary>
        /// Ticks left before the next ping. PingVehicleCamera lowers it by one per second and
        /// raises it back to MaxTimeCameraRemain after a ping.
        /// </summary>
        public int TotalTime 
        { 
            get { return totalTime; } 
            set 
            { 
                SetProperty(ref totalTime, value); 
            } 
        }
        private bool autoRequestPing = false;
        /// <summary>
        /// Turned on in Initialize. While it is false the countdown still runs but no ping is sent.
        /// </summary>
        public bool AutoRequestPing 
        { 
            get { return autoRequestPing; } 
            set 
            { 
                SetProperty(ref autoRequestPing, value); 
            } 
        }
        private bool isMediaFullScreen = false;
        /// <summary>
        /// Toggled only by FullScreen, which does nothing while IsRotate is true.
        /// </summary>
        public bool IsMediaFullScreen 
        { 
            get { return isMediaFullScreen; } 
            set
            {
                SetProperty(ref isMediaFullScreen, value);
            } 
        }
        private bool isRotate = false;
        /// <summary>
        /// Flipped by RotateCamera. When true, landscape is forced and FullScreen is blocked.
        /// </summary>
        public bool IsRotate
        {
            get { return isRotate; }
            set
            {
                SetProperty(ref isRotate, value);
            }
        }
        private string selectedVehicles = "";
        /// <summary>
        /// Plate codes joined with ", ", e.g. two vehicles with codes "A1" and "B2" give "A1, B2".
        /// </summary>
        public string SelectedVehicles
        {
            get { return selectedVehicles; }
            set
            {
                SetProperty(ref selectedVehicles, value);
            }
        }
        #endregion
        #region --- Constructor ---
        public MonitorVideoListViewModel(INavigationService navigationService, IGeocodeService geocodeService, IStreamCameraService streamCameraService, IScreenOrientServices screenOrientServices) : base(navigationService)
        {
            _streamCameraService = streamCameraService;
            _geocodeService = geocodeService;
            _screenOrientServices = screenOrientServices;
            // Both subscriptions are removed in OnDestroy, so the aggregator keeps no handler of a
            // destroyed page.
            EventAggregator.GetEvent<ReceiveSendCarEvent>().Subscribe(OnReceiveSendCarSignalR);
            EventAggregator.GetEvent<UserMessageCameraEvent>().Subscribe(UserMessageCamera);
            this.PushMonitorVideoAddPageCommand = new DelegateCommand(PushMonitorVideoAddPage);
            this.SelectVehicleChannelCommand = new DelegateCommand<object>(SelectVehicleChannel);
            this.TogglePlayStopCommand = new DelegateCommand(TogglePlayStop);
            this.ToggleVolumeCommand = new DelegateCommand(ToggleVolume);
            this.TakeScreenShotCommand = new DelegateCommand(TakeScreenShot);
            this.FullScreenCommand = new DelegateCommand(FullScreen);
            this.RotateCameraCommand = new DelegateCommand(RotateCamera);
            this.CloseCameraCommand = new DelegateCommand(CloseCamera);
            this.ReLoadCameraCommand = new DelegateCommand<object>(ReLoadCamera);
            this.SelectVehicleCameraCommand = new DelegateCommand(SelectVehicleCamera);
        }
        #endregion

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Sets up the native player library before any CameraPlayerModel is created in
            // OnNavigatedTo.
            LibVLCSharp.Shared.Core.Initialize();
            Title = "Giám sát nhiều camera";
            AutoRequestPing = true;
            // Starts counting before any camera exists. PingVehicleCamera ignores ticks until both
            // lists hold items.
            InitTimer();
            EventAggregator.GetEvent<UserBehaviorEvent>().Publish(new UserBehaviorModel { Page = MenuKeyEnums.MonitorMutilVideoList, ActionType = UserActionType.CLICK });
        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // A single vehicle from the lookup page. Its channels are fetched in the background
            // and only its listed channels are opened.
            if (parameters.TryGetValue<CameraLookUpVehicleModel>("Vehicle", out CameraLookUpVehicleModel vehicle))
            {
                // Old players are disposed first, and this also empties
                // ListSelectedVehicleChannel, which the fetch then refills.
                ClearAllMediaPlayer();
                GetListCamera(vehicle);
            }
            else if (parameters.ContainsKey("VehicleChannel") && parameters.TryGetValue("VehicleChannel", out List<VehicleListChannelResponse> lstVehicle))
            {
                if (lstVehicle != null && lstVehicle.Count > 0)
                {
                    // Must run before the assignment below, because ClearAllMediaPlayer replaces
                    // ListSelectedVehicleChannel with an empty list.
                    ClearAllMediaPlayer();
                    ListSelectedVehicleChannel = lstVehicle;
                    GetListCamera();
                }
                else
                    ClearAllMediaPlayer();
            }
        }
        public override void OnDestroy()
        {
            EventAggregator.GetEvent<ReceiveSendCarEvent>().Unsubscribe(OnReceiveSendCarSignalR);
            EventAggregator.GetEvent<UserMessageCameraEvent>().Unsubscribe(UserMessageCamera);
            // Runs before ClearAllMediaPlayer empties the list. The loop in StopSession keeps
            // enumerating the list it started on, up to its first await.
            StopSession();
            ClearAllMediaPlayer();
            DisposeTimer();
        }

        #region --- Properties ---
        public DelegateCommand<object> SelectVehicleChannelCommand { get; set; }
        public DelegateCommand PushMonitorVideoAddPageCommand { get; set; }
        public DelegateCommand TogglePlayStopCommand { get; set; }
        public DelegateCommand ToggleVolumeCommand { get; set; }
        public DelegateCommand TakeScreenShotCommand { get; set; }
        public DelegateCommand FullScreenCommand { get; set; }
        public DelegateCommand RotateCameraCommand { get; set; }
        public DelegateCommand CloseCameraCommand { get; set; }
        public DelegateCommand<object> ReLoadCameraCommand { get; set; }
        public DelegateCommand SelectVehicleCameraCommand { get; set; }
        #endregion
        #region --- Command Action ---
        private void SelectVehicleCamera()
        {
            SafeExecute(async () =>
            {
                // Opens the vehicle lookup. The vehicle it returns comes back through
                // OnNavigatedTo under the "Vehicle" key.
                await NavigationService.NavigateAsync("BaseNavigationPage/VehicleCameraLookup", null, true);
            });
        }
        private void SelectVehicleChannel (object arg)
        {
            SafeExecute(() =>
            {
                if(arg!=null)
                {
                    CameraPlayerModel selected = arg as CameraPlayerModel;
                    if(selected!=null)
                    {
                        // Selection changes only for a vehicle found in the online list. Taps on
                        // other players leave the current selection as it is.
                        VehicleOnline vehicleOnline = StaticSettings.ListVehicleOnline.FirstOrDefault(x => x.VehiclePlate == selected.VehiclePlate);
                        if(vehicleOnline != null)
                        {
                            if (SelectedItem != null)
                            {
                                SelectedItem.IsSelected = false;
                            }
                            SelectedItem = selected;
                            if(SelectedItem!=null)
                            {
                                SelectedItem.IsSelected = true;
                            }
                            UpdateTimeAndLocation(vehicleOnline);
                        }
                    }    
                }    
            });
        }
        #endregion

        #region --- Private Method ---
        /// <summary>
        /// Opens every channel of every vehicle in ListSelectedVehicleChannel, with no filter on
        /// item.Channels, and runs synchronously on the calling thread.
        /// </summary>
        private void GetListCamera()
        {
            // The progress overlay stays up until all players are started and the selection is
            // set, and it closes when the using block ends.
            using (var hud = new HUDService(""))
            {
                List<CameraPlayerModel> lstCamera = new List<CameraPlayerModel>();
                foreach (var item in ListSelectedVehicleChannel)
                {
                    foreach (var channel in item.VehicleChannels)
                    {
                        var itemCam = new CameraPlayerModel(_streamCameraService)
                        {
                            ChannelName = channel.ChannelName
                        };
                        // The handler is removed before it is added, so a player never holds it
                        // twice. It is attached before the start, whose refusal may come back first.
                        itemCam.PlayerPlaybackEvent -= Cam_PlayerPlaybackEvent;
                        itemCam.PlayerPlaybackEvent += Cam_PlayerPlaybackEvent;
                        itemCam.StartCamera(new CameraStartRequest()
                        {
                            Channel = channel.Channel,

                            Duration = MaxTimeCameraRemain,
                            VehicleName = item.VehiclePlate,

                            CustomerID = CurrentXNCode,
                            Source = 3,
                            User = UserInfo.UserName,
                            SessionID = StaticSettings.SessionID
                        });
                        lstCamera.Add(itemCam);
                    }
                }
                // Replaces the collection rather than adding to it, so the bound view gets one
                // change notification.
                ItemsSource = lstCamera.ToObservableCollection();
                // The first player is selected only if its plate is online. Otherwise SelectedItem
                // keeps its previous value.
                var v = StaticSettings.ListVehicleOnline.FirstOrDefault(x => x.VehiclePlate == ItemsSource.ElementAtOrDefault(0)?.VehiclePlate);
                if (v != null)
                {
                    SelectedItem = ItemsSource.FirstOrDefault();
                    if (SelectedItem != null)
                    {
                        SelectedItem.IsSelected = true;
                    }
                    UpdateTimeAndLocation(v);
                }
                // Restarts the countdown, since all players were just started with a full
                // duration.
                TotalTime = MaxTimeCameraRemain;
                if(ListSelectedVehicleChannel != null && ListSelectedVehicleChannel.Any())
                {
                    SelectedVehicles = string.Join(", ", ListSelectedVehicleChannel.Select(s => s.PrivateCode));
                }    
            }
        }
        /// <summary>
        /// Fetches the channel list for one plate, then builds players on the callback from
        /// RunOnBackground.
        /// </summary>
        private void GetListCamera(CameraLookUpVehicleModel selectedVehicle)
        {
            this.RunOnBackground(async () =>
            {
                // On iOS the request goes out only after a one-second pause.
                if(Device.RuntimePlatform == Device.iOS)
                {
                    await Task.Delay(1000);
                }
                var request = new VehicleListChannelRequest
                {
                    AppID = (int)App.AppType,
                    LanguageID = (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English),
                    ListVehiclePlate = new List<string> { selectedVehicle.VehiclePlate },
                    XNCode = CurrentXNCode
                };

                return await _streamCameraService.GetListVehicleChannel(request);
            }, (List<VehicleListChannelResponse> lst) =>
            {
                // A null or empty reply leaves the page empty, because the caller already cleared
                // the players.
                if (lst != null && lst.Count > 0)
                {
                    SelectedVehicles = string.Join(", ", lst.Select(s => s.PrivateCode));
                    List<CameraPlayerModel> lstCamera = new List<CameraPlayerModel>();
                    foreach (var item in lst)
                    {
                        foreach (var channel in item.VehicleChannels)
                        {
                            // Only channels listed in item.Channels are opened and marked STARTED.
                            // The vehicle entry is appended once, however many of its channels match.
                            if (item.Channels.IndexOf(channel.Channel) != -1)
                            {
                                if (!ListSelectedVehicleChannel.Contains(item))
                                    ListSelectedVehicleChannel.Add(item);
                                var itemCam = new CameraPlayerModel(_streamCameraService)
                                {
                                    ChannelName = channel.ChannelName
                                };
                                itemCam.PlayerPlaybackEvent -= Cam_PlayerPlaybackEvent;
                                itemCam.PlayerPlaybackEvent += Cam_PlayerPlaybackEvent;
                                itemCam.StartCamera(new CameraStartRequest()
                                {
                                    Channel = channel.Channel,

                                    Duration = MaxTimeCameraRemain,
                                    VehicleName = item.VehiclePlate,

                                    CustomerID = CurrentXNCode,
                                    Source = 3,
                                    User = UserInfo.UserName,
                                    SessionID = StaticSettings.SessionID
                                });
                                lstCamera.Add(itemCam);
                                // Marks the channel object inside the fetched response, which is
                                // the same object now held in ListSelectedVehicleChannel.
                                channel.ChannelStatus = CameraChannelStatus.STARTED;
                            }
                        }
                    }
                    ItemsSource = lstCamera.ToObservableCollection();
                    var v = StaticSettings.ListVehicleOnline.FirstOrDefault(x => x.VehiclePlate == ItemsSource.ElementAtOrDefault(0)?.VehiclePlate);
                    if (v != null)
                    {
                        SelectedItem = ItemsSource.FirstOrDefault();
                        if (SelectedItem != null)
                        {
                            SelectedItem.IsSelected = true;
                        }
                        UpdateTimeAndLocation(v);
                    }
                    TotalTime = MaxTimeCameraRemain;
                }
            }, null, null, null, true);
        }
        /// <summary>
        /// Raised by a player whose sender is a DoubleStremingPlaybackCamera listing the users and
        /// sessions that hold the camera. It opens one popup naming them.
        /// </summary>
        private void Cam_PlayerPlaybackEvent(object sender, EventArgs e)
        {
            DoubleStremingPlaybackCamera data = (DoubleStremingPlaybackCamera)sender;
            var lstUser = new List<PlaybackUserRequest>();
            if (data!=null && data.PlaybackRequests!=null && data.PlaybackRequests.Count>0)
            {
                foreach(var itemuser in data.PlaybackRequests)
                {
                    // Keeps one entry per User and Session pair, e.g. three requests (u1,s1),
                    // (u1,s1), (u2,s1) give two entries.
                    if(!lstUser.Exists(x=>x.User== itemuser.User && x.Session==itemuser.Session))
                    {
                        lstUser.Add(itemuser);
                    }
                }
            }
            if(lstUser.Count >0)
            {
                // The popup is shown on the UI thread, since the event may come from a player
                // thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    //Xuất hiện điều khiển camera bị người khác sử dụng
                    if (!IsShowMessageError)
                    {
                        IsShowMessageError = true;
                        // The popup needs the vehicle's PrivateCode and VehicleId, so it appears
                        // only for a plate in the online list.
                        var v = StaticSettings.ListVehicleOnline.FirstOrDefault(v => v.VehiclePlate == data.VehiclePlate);
                        if (v != null)
                        {
                            var obj = new Vehicle
                            {
                                VehiclePlate = data.VehiclePlate,
                                PrivateCode = v.PrivateCode,
                                VehicleId = v.VehicleId
                            };
                            var navigationParams = new NavigationParameters
                                {
                                    { "PlaybackUser", new Tuple<Vehicle, List<PlaybackUserRequest>>(obj, lstUser) },
                                };
                            await NavigationService.NavigateAsync("PlaybackUserMessagePopup", navigationParams);
                        }
                        // Cleared after the awaited navigation returns, so the next event can show
                        // a popup again.
                        IsShowMessageError = false;
                    }
                });
            }    
        }

        /// <summary>
        /// Sends the current list under the "VehicleChannel" key. OnNavigatedTo reads that key when
        /// the add page navigates back.
        /// </summary>
        private void PushMonitorVideoAddPage()
        {
            SafeExecute(async () =>
            {
                var navigationParams = new NavigationParameters
                {
                    { "VehicleChannel", ListSelectedVehicleChannel },
                };
                await NavigationService.NavigateAsync("NavigationPage/MonitorVideoAddPage", navigationParams, true);
            });
        }
        private void OnReceiveSendCarSignalR(VehicleOnline message)
        {
            // Plates are compared in upper case. Updates for vehicles other than the selected one
            // are ignored.
            if (SelectedItem != null && !string.IsNullOrEmpty(SelectedItem.VehiclePlate) && SelectedItem.VehiclePlate.ToUpper().Equals(message.VehiclePlate.ToUpper()))
            {
                UpdateTimeAndLocation(message);
            }
        }
        /// <summary>
        /// Each player is unhooked, cleared and disposed before the collection is replaced. The
        /// channel list is reset only when ItemsSource is not null.
        /// </summary>
        private void ClearAllMediaPlayer()
        {
            if (ItemsSource != null)
            {
                foreach (var item in ItemsSource)
                {
                    item.PlayerPlaybackEvent -= Cam_PlayerPlaybackEvent;
                    item.Clear();
                    item.Dispose();
                }
                ItemsSource?.Clear();
                ItemsSource = new ObservableCollection<CameraPlayerModel>();
                ListSelectedVehicleChannel = new List<VehicleListChannelResponse>();
            }
        }
        /// <summary>
        /// Sends one stop request per vehicle, one after another. Because the method is async void,
        /// callers do not wait for it and its exceptions are not returned to them.
        /// </summary>
        private async void StopSession()
        {
            foreach (var item in ListSelectedVehicleChannel)
            {
                var request = new CameraStopRequest
                {
                    Channel = 15,

                    CustomerID = CurrentXNCode,
                    Source = 3,
                    User = UserInfo.UserName,
                    SessionID = StaticSettings.SessionID,

                    VehicleName = item.VehiclePlate
                };
                await _streamCameraService.DevicesStopSession(request);
            }
        }

        /// <summary>
        /// PingVehicleCamera is attached before Start so that the first tick already reaches it.
        /// </summary>
        private void InitTimer()
        {
            timer = new System.Timers.Timer
            {
                Interval = 1000.0
            };
            timer.Elapsed += PingVehicleCamera;
            timer.Start();
        }
        /// <summary>
        /// The handler is detached before Stop and Dispose, so it gets no further calls after
        /// teardown starts.
        /// </summary>
        private void DisposeTimer()
        {
            if (timer != null)
            {
                timer.Elapsed -= PingVehicleCamera;
                timer.Stop();
                timer.Dispose();
            }
        }

        /// <summary>
        /// Trace: starting from 600, tick 500 brings TotalTime to 100, a ping is sent, and
        /// TotalTime goes back to 600, so a ping goes out every 500 ticks.
        /// </summary>
        private void PingVehicleCamera(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (ListSelectedVehicleChannel != null && ListSelectedVehicleChannel.Count > 0 && ItemsSource != null && ItemsSource.Count > 0)
            {
                if (TotalTime > 0)
                {
                    TotalTime--;
                }
                if (AutoRequestPing)
                {
                    // The ping is sent while 100 ticks are still left, before the players' started
                    // duration can run out.
                    if (TotalTime <= 100)
                    {
                        //Thuc hien reset camera
                        SendRequestTime(MaxTimeCameraRemain);
                        if (AutoRequestPing)
                        {
                            if (TotalTime < MaxTimeCameraRemain)
                            {
                                TotalTime = MaxTimeCameraRemain;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pings, with the given duration, only players that are playing, not in error, and have a
        /// plate. Stopped or failed channels are not extended.
        /// </summary>
        private void SendRequestTime(int duration)
        {
            foreach (var item in ItemsSource)
            {
                if (item != null)
                {
                    if (!item.IsError && item.IsPlaying && !string.IsNullOrEmpty(item.VehiclePlate))
                    {
                        var request = new CameraStartRequest
                        {
                            Channel = item.Channel,

                            Duration = duration,
                            VehicleName = item.VehiclePlate,

                            CustomerID = CurrentXNCode,
                            Source = 3,
                            User = UserInfo.UserName,
                            SessionID = StaticSettings.SessionID
                        };

                        // The ping is not awaited and its result is ignored. A failed ping only
                        // shows later as an ended stream.
                        this.RunOnBackground(async () =>
                        {
                            return await _streamCameraService.DevicesPing(request);
                        }, (bool response) =>
                        {
                        });
                    }
                }
            }
        }
        /// <summary>
        /// The time is set right away. The address is looked up in the background and written to
        /// whichever item is selected when the reply arrives.
        /// </summary>
        private void UpdateTimeAndLocation(VehicleOnline vehicleOnline)
        {
            try
            {
                // A null SelectedItem throws here, and the error is logged instead of rethrown.
                SelectedItem.CurrentTime = vehicleOnline.VehicleTime;
                this.RunOnBackground(async () =>
                {
                    return await _geocodeService.GetAddressByLatLng(CurrentComanyID, vehicleOnline.Lat.ToString(), vehicleOnline.Lng.ToString());
                }, (string result) =>
                {
                    // An empty or null address leaves the previous address shown.
                    if (result != null && !string.IsNullOrEmpty(result))
                    {
                        SelectedItem.CurrentAddress = result;
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
            }
        }
        /// <summary>
        /// Reloads only a player that is in error and not playing. Taps on healthy players do
        /// nothing.
        /// </summary>
        private void ReLoadCamera(object arg)
        {
            SafeExecute(() =>
            {
                if (arg != null)
                {
                    CameraPlayerModel item = arg as CameraPlayerModel;
                    if (item != null && item != null && item.IsError && !item.IsPlaying)
                    {
                        item.ReloadCameraError();
                    }
                }
            });
        }
        /// <summary>
        /// After the user confirms, closes the selected channel. It removes that channel from every
        /// vehicle's channel list, disposes the player and selects the next one.
        /// </summary>
        private void CloseCamera()
        {
            SafeExecute(async () =>
           {
               if (await PageDialog.DisplayAlertAsync(Core.Resources.MobileResource.Common_Label_Notification, Core.Resources.MobileResource.MonitorVideoList_CloseChannel, Core.Resources.MobileResource.Common_Label_Yes, Core.Resources.MobileResource.Common_Label_No))
               {
                   using (var hud = new HUDService(""))
                   {
                       // Without a selection or players there is nothing to close, and the dialog
                       // answer has no effect.
                       if (ItemsSource != null && ItemsSource.Count > 0 && SelectedItem != null)
                       {
                           foreach (var item in ListSelectedVehicleChannel)
                           {
                               List<VehicleChannelResponse> channels = new List<VehicleChannelResponse>();
                               foreach(var channel in item.VehicleChannels)
                               {
                                   // A channel is kept unless both its number and its vehicle
                                   // plate match the selected player. The same channel number on
                                   // another vehicle stays. A vehicle whose channels are all
                                   // closed stays in the list with an empty channel list.
                                   if(channel!=null && (channel.Channel != SelectedItem.Channel || item.VehiclePlate != SelectedItem.VehiclePlate))
                                   {
                                       channels.Add(channel);
                                   }
                               }
                               item.VehicleChannels.Clear();
                               item.VehicleChannels = channels;
                           }
                           // The player is unhooked and disposed before it is removed, so it
                           // raises no playback events into this view model.
                           SelectedItem.PlayerPlaybackEvent -= Cam_PlayerPlaybackEvent;
                           SelectedItem.Clear();
                           SelectedItem.Dispose();
                           ItemsSource.Remove(SelectedItem);
                           // The first remaining player becomes selected, or null when none are
                           // left.
                           SelectedItem = ItemsSource.FirstOrDefault();
                           if (SelectedItem != null)
                           {
                               SelectedItem.IsSelected = true;
                           }
                           // With no players left, the orientation goes back to portrait.
                           if (ItemsSource != null && ItemsSource.Count == 0)
                           {
                               ItemsSource = new ObservableCollection<CameraPlayerModel>();
                               _screenOrientServices.ForcePortrait();
                           }
                           // The square layout is recalculated on the UI thread once the player
                           // count has changed.
                           Device.BeginInvokeOnMainThread(() =>
                           {
                               page?.AdjustSquareDimensions();
                               page?.boxmedia?.ForceLayout();
                           });
                       }
                   }
               }
           });
        }
        /// <summary>
        /// Flips the orientation each time it is called. While rotated, FullScreen is ignored.
        /// </summary>
        private void RotateCamera()
        {
            SafeExecute(() =>
            {
                IsRotate = !IsRotate;
                if (IsRotate)
                {
                    _screenOrientServices.ForceLandscape();
                }
                else
                {
                    _screenOrientServices.ForcePortrait();
                }
            });
        }
        private void FullScreen()
        {
            SafeExecute(() =>
            {
                // Only a playing, selected player can switch. The orientation and the player's own
                // full-screen state change together.
                if (SelectedItem != null && SelectedItem.IsPlaying && !IsRotate)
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
                    SelectedItem.ToggleFullScreen(IsMediaFullScreen);
                }
            });
        }
        /// <summary>
        /// Only a playing player is asked for a screenshot.
        /// </summary>
        private void TakeScreenShot()
        {
            SafeExecute(() =>
            {
                if (SelectedItem != null && SelectedItem.IsPlaying)
                {
                    SelectedItem.TakeScreenShot();
                }
            });
        }
        /// <summary>
        /// Only a playing player has its volume toggled.
        /// </summary>
        private void ToggleVolume()
        {
            SafeExecute(() =>
            {
                if (SelectedItem != null && SelectedItem.IsPlaying)
                {
                    SelectedItem.ToggleVolume();
                }
            });
        }
        /// <summary>
        /// Unlike screenshot and volume, this does not require IsPlaying, so it can start a stopped
        /// player.
        /// </summary>
        private void TogglePlayStop()
        {
            SafeExecute(() =>
            {
                if (SelectedItem != null)
                {
                    SelectedItem.TogglePlayStop();
                }
            });
        }
        #endregion
        #region --- Receive message ---
        /// <summary>
        /// Shows each camera message from the aggregator as an alert on the UI thread. The thread
        /// it was published from does not matter.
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
