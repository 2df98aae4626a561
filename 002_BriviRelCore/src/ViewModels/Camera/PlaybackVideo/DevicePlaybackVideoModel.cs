/*
 * Drives a tabbed camera-playback screen: the user picks a vehicle, a time range and a channel,
 * searches for recorded video segments, then plays one, uploads one or opens a multi-channel view.
 * Navigation parameters and the company-change event seed or reset the shared state (Vehicle,
 * DateStart/DateEnd, ChannelCamera, SelectedChannel, VideoItemsSource). GetListChannel loads the
 * vehicle's channels in the background and, when asked, then runs the search, so SelectedChannel
 * is set before the video request reads it. ValidateInput gates both the search and the
 * multi-channel view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using BriviRel.Core.Models;
using BriviRel.Core.Resources;
using BriviRel.Core.ViewModels.Base;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Entities.RequestEntity;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;
using Prism.Navigation.TabbedPages;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;
using RestreamVideoTimeInfo = BriviRel.Entities.RestreamVideoTimeInfo;

namespace BriviRel.Core.ViewModels.Camera.PlaybackVideo
{
    /// <summary>
    /// Tab child view model; analytics publishing runs through OnIsActiveChanged when the tab
    /// becomes active.
    /// </summary>
    public class DevicePlaybackVideoModel : TabbedPageChildVMBase
    {
        /// <summary>
        /// Service used for the device-info lookup, channel list and playback segment list.
        /// </summary>
        private readonly IStreamCameraService streamCameraService;
        private DateTime dateStart;
        private DateTime dateEnd;
        private VehicleListChannelResponse channelCamera;
        private VehicleChannelResponse selectedChannel;
        /// <summary>
        /// Backing list for the search results; it is replaced, not mutated, on every search or
        /// reset.
        /// </summary>
        private ObservableCollection<RestreamVideoTimeInfo> videoItemsSource;

        public ICommand VideoItemTapCommand { get; set; }

        public ICommand UploadToCloudInListTappedCommand { get; }

        public ICommand SearchCommand { get; }

        public ICommand SelectVehicleCameraCommand { get; }

        public ICommand WatchMutipleChannelPlaybackCommand { get; }

        /// <summary>
        /// Starts as an empty model rather than null, though a company change later sets it to
        /// null.
        /// </summary>
        private CameraLookUpVehicleModel vehicle = new CameraLookUpVehicleModel();
        public CameraLookUpVehicleModel Vehicle { get => vehicle; set => SetProperty(ref vehicle, value); }

        public DateTime DateStart { get => dateStart; set => SetProperty(ref dateStart, value); }

        public DateTime DateEnd { get => dateEnd; set => SetProperty(ref dateEnd, value); }

        public VehicleListChannelResponse ChannelCamera { get => channelCamera; set => SetProperty(ref channelCamera, value); }

        public VehicleChannelResponse SelectedChannel { get => selectedChannel; set => SetProperty(ref selectedChannel, value); }

        public ObservableCollection<RestreamVideoTimeInfo> VideoItemsSource { get => videoItemsSource; set => SetProperty(ref videoItemsSource, value); }

        /// <summary>
        /// Wires every command to its handler and seeds the default search window before any page
        /// event arrives.
        /// </summary>
        public DevicePlaybackVideoModel(INavigationService navigationService, IStreamCameraService cameraService) : base(navigationService)
        {
            streamCameraService = cameraService;
            UploadToCloudInListTappedCommand = new DelegateCommand<RestreamVideoTimeInfo>(UploadToCloudInListTapped);
            SearchCommand = new DelegateCommand(SearchData);
            VideoItemTapCommand = new DelegateCommand<ItemTappedEventArgs>(VideoSelectedChange);
            SelectVehicleCameraCommand = new DelegateCommand(SelectVehicleCamera);
            videoItemsSource = new ObservableCollection<RestreamVideoTimeInfo>();
            WatchMutipleChannelPlaybackCommand = new DelegateCommand(WatchMutipleChannelPlayback);
            // Writes the date fields directly, so no change notifications are raised during
            // construction.
            InitDateTimeInSearch();

            vehicle= new CameraLookUpVehicleModel();

            // Removing before adding keeps a single subscription of OnIsActiveChanged on this
            // instance.
            IsActiveChanged -= OnIsActiveChanged;
            IsActiveChanged += OnIsActiveChanged;
        }

        /// <summary>
        /// Reports a page-access action each time this tab becomes active; deactivation publishes
        /// nothing.
        /// </summary>
        public override void OnIsActiveChanged(object sender, EventArgs e)
        {
            if (IsActive)
                EventAggregator.GetEvent<UserBehaviorEvent>()
                .Publish(new UserBehaviorModel{ 
                    Page = MenuKeyEnums.PlaybackVideoPage, 
                    ActionType = UserActionType.AccessPage
                });
        }

        /// <summary>
        /// Calling SetVehicleListChannel with no arguments installs an empty channel list and an
        /// empty selection, so bindings have non-null objects before any vehicle is chosen.
        /// </summary>
        public override void OnPageAppearingFirstTime()
        {
            base.OnPageAppearingFirstTime();
            SetVehicleListChannel();
            // Released again in OnDestroy.
            EventAggregator.GetEvent<SelectedCompanyEvent>().Subscribe(OnSelectedCompany);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Entry from a specific date plus vehicle; the vehicle is resolved against the cached
            // online and package lists first.
            if (parameters.ContainsKey("SelectDate") && parameters.ContainsKey("VehiclePlate"))
            {
                var dateSelect = parameters.GetValue<DateTime>("SelectDate");
                var vehicle = parameters.GetValue<CameraLookUpVehicleModel>("VehiclePlate");
                ValidateVehicleCamera(vehicle);
                
                // When the flag is missing, TryGetValue leaves isFromBehaviorPage false, so the
                // whole-day branch runs.
                if (parameters.TryGetValue("IsFromBehaviorPage", out bool isFromBehaviorPage) && isFromBehaviorPage)
                {
                    // A behaviour event at 14:05 gives a window of 13:55 to 14:15.
                    DateStart = dateSelect.AddMinutes(-10);
                    DateEnd = dateSelect.AddMinutes(10);
                }
                else
                {
                    // Covers the whole selected day, 00:00 to 23:59, which keeps both ends on one
                    // date as ValidateInput requires.
                    DateStart = dateSelect.Date;
                    DateEnd = dateSelect.Date.AddDays(1).AddMinutes(-1);
                }

                // Used as a position in the channel list after the "all channels" entry is
                // inserted at position 0.
                int? selectedChannel = null;
                if (isFromBehaviorPage && parameters.TryGetValue("VehicleChannel", out int channel))
                    selectedChannel = channel;

                // Loads channels and then searches right away with the dates set above.
                GetListChannel(true, selectedChannel);
            }
            else
            {
                // A plain vehicle selection only refreshes the channel list; no search is run.
                var vhcl = parameters.ContainsKey("Vehicle")
                    ? parameters.GetValue<CameraLookUpVehicleModel>("Vehicle")
                    : null;
                if (vhcl != null)
                {
                    Vehicle = vhcl;
                    
                    GetListChannel();
                }
                else if (parameters.ContainsKey("GotoMyVideoPage"))
                {
                    // Only the presence of the key matters; the value is read and discarded.
                    _ = parameters.GetValue<bool>("GotoMyVideoPage");
                    GotoMyVideoPage();
                }
            }

            // Checked independently of the branches above, so a report entry sets its own date
            // range and reloads channels with a search.
            if (parameters.ContainsKey("ReportDate") && parameters.ContainsKey("VehiclePlate"))
            {
                var reportDate = parameters.GetValue<Tuple<DateTime, DateTime>>("ReportDate");
                var vehicle = parameters.GetValue<CameraLookUpVehicleModel>("VehiclePlate");

                ValidateVehicleCamera(vehicle);

                DateStart = reportDate.Item1;
                DateEnd = reportDate.Item2;
                GetListChannel(true);
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Matches the subscription made on first appearance.
            EventAggregator.GetEvent<SelectedCompanyEvent>().Unsubscribe(OnSelectedCompany);
        }
        
        /// <summary>
        /// On a company switch, the vehicle, results and range are reset to today 00:00–23:59,
        /// since they belong to the previous company.
        /// </summary>
        void OnSelectedCompany(int companyID)
        {
            SafeExecute(() =>
                        {
                            Vehicle = null;

                            DateStart = DateTime.Now.Date;
                            DateEnd = DateTime.Now.Date.AddDays(1).AddMinutes(-1);
                            VideoItemsSource = new ObservableCollection<RestreamVideoTimeInfo>();
                        });
        }

        /// <summary>
        /// Normalises the plate to the "_C" form and, if the vehicle is in the online list,
        /// rebuilds it with identity from that list and channels from its camera package. If the
        /// package list is null, Vehicle is left untouched.
        /// </summary>
        private void ValidateVehicleCamera(CameraLookUpVehicleModel vehicle)
        {
            var listPackage = StaticSettings.ListBACameraPackage;
            if (listPackage != null)
            {
                // "ABC" becomes "ABC_C"; a plate already containing "_C" is kept as is.
                var plate = vehicle.VehiclePlate.Contains("_C")
                    ? vehicle.VehiclePlate
                    : vehicle.VehiclePlate + "_C";
                var vehicleOnline = StaticSettings.ListVehicleOnline?.FirstOrDefault(x => x.VehiclePlate == plate);
                var vhclPackage = listPackage.FirstOrDefault(v => v.VehiclePlate == plate);

                if (vehicleOnline != null)
                {
                    Vehicle = new CameraLookUpVehicleModel
                    {
                        VehiclePlate = vehicleOnline.VehiclePlate,
                        Imei = vehicleOnline.Imei,
                        PrivateCode = vehicleOnline.PrivateCode,
                        Channels = vhclPackage?.ServerServiceInfoEnt?.Channels ?? IntToListInt(vhclPackage?.ServerServiceInfoEnt
                                       ?.Channel ?? 0),
                        VehicleId = vehicleOnline.VehicleId
                    };
                }
                else
                {
                    // Not online: the passed model is used unchanged, with whatever channels it
                    // already has.
                    Vehicle = vehicle;
                }
            }
        }

        /// <summary>
        /// Builds the channel numbers 1..numberOfChannel; zero or a negative count gives an empty
        /// list.
        /// </summary>
        private List<int> IntToListInt(int numberOfChannel)
        {
            var result = new List<int>();
            for (int i = 1; i <= numberOfChannel; i++)
            {
                result.Add(i);
            }
            return result;
        }

        private void SelectVehicleCamera()
        {
            SafeExecute(async () =>
            {
                // Opens the vehicle lookup page; the chosen vehicle comes back through the
                // "Vehicle" parameter handled in OnNavigatedTo.
                await NavigationService.NavigateAsync("BaseNavigationPage/VehicleCameraLookup", null, true, true);
            });
        }

        /// <summary>
        /// Upload action on a list row: after the permission check, copies the current vehicle's
        /// plate, id and private code into the segment and passes it to the upload page.
        /// </summary>
        private void UploadToCloudInListTapped(RestreamVideoTimeInfo obj)
        {
            SafeExecute(async () =>
            {
                if (CheckPermision(1373))
                {
                    // A null row is ignored without a message.
                    if (obj != null)
                    {
                        obj.VehiclePlate = Vehicle.VehiclePlate;
                        obj.VehicleID = (int)Vehicle.VehicleId;
                        obj.PrivateCode = Vehicle.PrivateCode;
                        NavigationParameters param = new NavigationParameters();
                        param.Add("UploadVideo", obj);
                        await NavigationService.NavigateAsync("BaseNavigationPage/UploadVideoPage", param, true, true);
                    }
                }
                else
                {
                    DisplayMessage.ShowMessageInfo(MobileResource.Common_Message_NotPermission);
                }
            });
        }

        /// <summary>
        /// Row tap: asks the device-info service about the current vehicle, then chooses between
        /// uploading the segment or playing it directly.
        /// </summary>
        private void VideoSelectedChange(ItemTappedEventArgs args)
        {
            var item = args.ItemData as RestreamVideoTimeInfo;
            // Taps on anything other than a video segment do nothing.
            if (item is null)
                return;
            SafeExecute(async () =>
            {
                var requestGetDeviceInfo = new StreamDeviceRequest
                {
                    ConditionType = 2,
                    ConditionValues = Vehicle.VehiclePlate.Split(',').ToList(),
                    Source = 3,
                    User = UserInfo.UserName,
                    SessionID = StaticSettings.SessionID
                };

                var response = await streamCameraService.GetDevicesInfo(requestGetDeviceInfo);

                // DKind 4 takes the record-only path; a null response falls through to normal
                // playback.
                if (response != null && response.DKind == 4)
                {
                    // Only support record streaming
                    if (await PageDialog.DisplayAlertAsync(
                            MobileResource.Common_Message_Warning,
                            MobileResource.Camera_Message_Subscription_Not_Support_Streaming,
                            MobileResource.Common_Button_OK, MobileResource.Common_Button_Cancel))
                    {
                        if (CheckPermision(1373))
                        {
                            // Sends an upload request covering exactly this segment's start, end
                            // and channel instead of the segment object itself.
                            var param = new NavigationParameters
                            {
                                {
                                    "UploadVideo", new CameraUploadRequest()
                                    {
                                        CustomerId = CurrentXNCode,
                                        FromDate = item.StartTime,
                                        ToDate = item.EndTime,
                                        Channel = item.Channel,
                                        VehiclePlate = Vehicle.VehiclePlate
                                    }
                                }
                            };
                            await NavigationService.NavigateAsync("BaseNavigationPage/UploadVideoPage", param, true, true);
                        }
                        else
                        {
                            DisplayMessage.ShowMessageInfo(MobileResource.Common_Message_NotPermission);
                        }
                    }
                    else return;
                }
                else
                {
                    // Stamps vehicle identity onto the segment so the playback page receives
                    // everything in one parameter.
                    item.VehiclePlate = Vehicle.VehiclePlate;
                    item.VehicleID = (int)Vehicle.VehicleId;
                    item.PrivateCode = Vehicle.PrivateCode;
                    
                    NavigationParameters parameters = new NavigationParameters();
                    parameters.Add("PlaybackVideo", item);
                    await NavigationService.NavigateAsync("BaseNavigationPage/VideoPlaybackMediaPage", parameters, true, true);
                }
            });
        }

        /// <summary>
        /// Passes the vehicle and the whole range rather than a single segment; nothing happens if
        /// validation fails.
        /// </summary>
        private void WatchMutipleChannelPlayback()
        {
            SafeExecute(async () =>
            {
                if (ValidateInput())
                {
                    NavigationParameters parameters = new NavigationParameters();
                    parameters.Add("PlaybackVideoVehicle", Vehicle);
                    parameters.Add("PlaybackVideoDayStart", DateStart);
                    parameters.Add("PlaybackVideoDayEnd", DateEnd);
                    await NavigationService.NavigateAsync("BaseNavigationPage/VideoPlaybackMediaMutipleChannelPage", parameters, true, true);
                }
            });
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, each showing its own message. A range
        /// of 23:50 to 00:10 the next day fails the first check even though start precedes end.
        /// </summary>
        private bool ValidateInput()
        {
            if (dateStart.Date != dateEnd.Date)
            {
                DisplayMessage.ShowMessageInfo(MobileResource.Common_Message_RequiredDateTimeOver);
                return false;
            }

            if (dateStart > dateEnd)
            {
                DisplayMessage.ShowMessageInfo(MobileResource.Route_Label_StartDateMustSmallerThanEndDate);
                return false;
            }

            // Only the calendar day is compared, so a later time today is accepted.
            if (dateStart.Date > DateTime.Now.Date)
            {
                DisplayMessage.ShowMessageInfo(MobileResource.Route_Label_EndDateLimit);
                return false;
            }

            if (Vehicle == null || string.IsNullOrEmpty(Vehicle.VehiclePlate))
            {
                DisplayMessage.ShowMessageInfo(MobileResource.Common_Message_RequiredVehicle);
                return false;
            }

            // Channel 0 ("all channels") skips this check; a specific channel missing from the
            // vehicle's channel list is rejected.
            if (Vehicle != null && ChannelCamera!=null && SelectedChannel != null && SelectedChannel.Channel > 0 && ChannelCamera.Channels.IndexOf(SelectedChannel.Channel) == -1)
            {
                // The contact-or-skip dialog is shown asynchronously while the method returns
                // false at once, so callers never wait for the user's answer.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (await PageDialog.DisplayAlertAsync(
                            MobileResource.Common_Label_Notification,
                            string.Format(MobileResource.Camera_Message_Subscription_Not_Support_Channel2, MobileSettingHelper.HotlineGps),
                            MobileResource.Common_Label_Contact,
                            MobileResource.Common_Message_Skip))
                    {
                        PhoneDialer.Open(MobileSettingHelper.HotlineGps);
                    }
                });
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clears the results first, so stale segments disappear even when validation fails or the
        /// search finds nothing.
        /// </summary>
        private void GetListVideoDataFrom()
        {
            try
            {
                VideoItemsSource = new ObservableCollection<RestreamVideoTimeInfo>();
                if (ValidateInput())
                {
                    // The request is built and sent in the background; the callback below receives
                    // its result.
                    RunOnBackground(async () => await streamCameraService.GetListVideoPlayback(
                        new CameraPlaybackInfoRequest
                        {
                            XnCode = CurrentXNCode,
                            VehiclePlate = Vehicle.VehiclePlate,
                            Channel = SelectedChannel != null ? SelectedChannel.Channel : 0,
                            CompanyID = CurrentComanyID,
                            FromDate = DateStart,
                            ToDate = DateEnd,
                            LanguageID = (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English)
                        }),
                        result =>
                    {
                        // A null or empty result keeps the cleared list, so the view shows no
                        // rows.
                        if (result != null && result.Count > 0)
                        {
                            VideoItemsSource = result.ToObservableCollection();
                        }
                    }, null, null, null, true);
                }
            }
            catch (Exception exc)
            {
                // Logs failures raised while preparing the search.
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, exc);
            }

        }

        /// <summary>
        /// Prepends an "all channels" entry (Channel 0) to the response's own list, then selects by
        /// position or defaults to that entry. With no usable data it installs an empty list and an
        /// empty selection instead.
        /// </summary>
        private void SetVehicleListChannel(VehicleListChannelResponse vehicleChannel = null, int? selectChannel = null)
        {
            if (vehicleChannel != null && vehicleChannel.VehicleChannels != null && vehicleChannel.VehicleChannels.Count > 0)
            {
                vehicleChannel.VehicleChannels.Insert(0, new VehicleChannelResponse
                {
                    ChannelName = MobileResource.Camera_Lable_AllChannel,
                    Channel = 0
                });
                ChannelCamera = vehicleChannel;
                // The value is a list position: 2 selects the second real channel; a position past
                // the end leaves SelectedChannel null.
                if (selectChannel.HasValue)
                    SelectedChannel = vehicleChannel.VehicleChannels.ElementAtOrDefault(selectChannel.Value);
                else
                    SelectedChannel = vehicleChannel.VehicleChannels[0];
            }
            else
            {
                ChannelCamera = new VehicleListChannelResponse();
                ChannelCamera.VehicleChannels = new List<VehicleChannelResponse>();
                SelectedChannel = new VehicleChannelResponse();
            }
        }

        /// <summary>
        /// Defaults the search to the last 30 minutes: at 08:15 the range is 07:45–08:15, while at
        /// 00:20 it is 00:00–00:20 so both ends stay on today, as ValidateInput requires.
        /// </summary>
        private void InitDateTimeInSearch()
        {
            dateEnd = DateTime.Now;
            //If current time is in the range 00:00 to 00:30, default start time should be 00:00
            if (dateEnd.TimeOfDay > new TimeSpan(0, 30, 0))
            {
                dateStart = dateEnd.AddMinutes(-30);
            }
            else
            {
                dateStart = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 0, 0, 0);
            }
        }

        private void SearchData()
        {
            GetListVideoDataFrom();
        }

        /// <summary>
        /// Switches to the cloud video tab of the same tabbed page.
        /// </summary>
        private void GotoMyVideoPage()
        {
            SafeExecute(async () =>
            {
                await NavigationService.SelectTabAsync("VideoCloudPage");
            });
        }

        /// <summary>
        /// Loads channels for the current vehicle and, when isSearrchData is true, runs the search
        /// only after the channel list and selection are set. Without a plate it installs the empty
        /// channel list.
        /// </summary>
        private void GetListChannel(bool isSearrchData = false, int? selectedChannel = null)
        {
            if (vehicle != null && !string.IsNullOrEmpty(vehicle.VehiclePlate))
            {
                RunOnBackground(async () =>
                {
                    var requestModel = new VehicleListChannelRequest
                    {
                        ListVehiclePlate = new List<string> { Vehicle.VehiclePlate },
                        XNCode = CurrentXNCode,
                        LanguageID = (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English),
                        AppID = (int)App.AppType
                    };
                    // Only the first response entry is used, matching the single plate in the
                    // request.
                    return await streamCameraService.GetListVehicleChannel(requestModel);
                }, (List<VehicleListChannelResponse> result) =>
                {
                    if (result != null && result.Count > 0)
                    {
                        var data = result.First();
                        SetVehicleListChannel(data, selectedChannel);
                        if (isSearrchData)
                        {
                            SearchData();
                        }
                    }
                    else
                    {
                        // An empty or null response resets to the empty channel list, and no
                        // search runs even if one was requested.
                        SetVehicleListChannel();
                    }
                }, null, null, null, false);
            }
            else
            {
                SetVehicleListChannel();
            }
        }
    }
}
