/*
 * Lets the user choose which vehicle camera channels to turn on, up to a configured maximum.
 * Initialize receives the channels chosen earlier and builds a vehicle list from cached static
 * settings joined with package data. It then loads each vehicle's channels from the stream camera
 * service and marks the earlier choices Online. Search text and the online-only switch filter the
 * full list into the bound collection, and chip taps toggle a channel's status while a shared
 * counter tracks how many are Online. Save sends the Online channels back to the previous page
 * under the same "VehicleChannel" key that Initialize reads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BriviRel.Core.Extensions;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Service.Utilities;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.Buttons.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;

namespace BriviRel.Core.ViewModels
{
    public class MonitorVideoAddViewModel : ViewModelBase
    {
        private readonly IMapper _mapper;
        private readonly IStreamCameraService _monitorVideoService;

        #region private

        /// <summary>
        /// Cancels the pending debounced search when a newer keystroke arrives.
        /// </summary>
        private CancellationTokenSource cts;
        private bool isShowVehicleTurnOnCameraOnly;
        /// <summary>
        /// Number of channels currently marked Online, checked against
        /// MobileSettingHelper.ChannelCameraMaxCount. It goes up on load and on switch-on, and down
        /// on switch-off and Reset, so every status change must keep it in step.
        /// </summary>
        private int CountVehicleChannel;
        /// <summary>
        /// Channels chosen on the previous page, used only to restore Online status after the
        /// channel list loads.
        /// </summary>
        private List<VehicleListChannelResponse> ListSelectedVehicleChannel = new List<VehicleListChannelResponse>();
        private List<VehicleOnline> ListVehicle = new List<VehicleOnline>();
        /// <summary>
        /// Full unfiltered result from the service, which every filter reads from.
        /// ListVehicleChannel holds only the subset shown.
        /// </summary>
        private List<VehicleListChannelResponse> ListVehicleChannelOrigin = new List<VehicleListChannelResponse>();

        #endregion private

        #region property

        private ObservableCollection<VehicleListChannelResponse> listVehicleChannel =
            new ObservableCollection<VehicleListChannelResponse>();

        public ObservableCollection<VehicleListChannelResponse> ListVehicleChannel
        {
            get => listVehicleChannel;
            set => SetProperty(ref listVehicleChannel, value);
        }

        public bool IsShowVehicleTurnOnCameraOnly
        {
            get => isShowVehicleTurnOnCameraOnly;
            // The callback re-filters the shown list whenever the switch changes.
            set => SetProperty(ref isShowVehicleTurnOnCameraOnly, value, () =>
            {
                ShowHideVehicleTurnOnCamera();
            });
        }

        private string searchedText = string.Empty;

        public string SearchedText
        {
            get => searchedText;
            set => SetProperty(ref searchedText, value);
        }

        public DelegateCommand<TextChangedEventArgs> SearchCommand { get; set; }
        public DelegateCommand<SfChip.SelectionChangingEventArgs> SelectVehicleChannelCommand { get; set; }
        public DelegateCommand SaveVehicleChannelCommand { get; set; }
        public DelegateCommand ResetCommand { get; set; }

        #endregion property

        public MonitorVideoAddViewModel(INavigationService navigationService, IStreamCameraService monitorVideoService, IMapper mapper) : base(navigationService)
        {
            _mapper = mapper;
            _monitorVideoService = monitorVideoService;
            SearchCommand = new DelegateCommand<TextChangedEventArgs>(Search);
            SelectVehicleChannelCommand = new DelegateCommand<SfChip.SelectionChangingEventArgs>(SelectVehicleChannel);
            SaveVehicleChannelCommand = new DelegateCommand( SaveVehicleChannel);
            ResetCommand = new DelegateCommand(Reset);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            Title = "Thêm camera";
            // Loading starts only when the parameter exists and holds a list of the expected type;
            // otherwise the lists stay empty.
            if (parameters.ContainsKey("VehicleChannel") &&
                parameters.TryGetValue("VehicleChannel", out List<VehicleListChannelResponse> vehicleChannel))
            {
                ListSelectedVehicleChannel = vehicleChannel;
                GetListVehicle();
            }
        }

        #region Method

        private void Search(TextChangedEventArgs args)
        {
            // Debounce: the earlier call's Task.Delay throws on cancellation, so only input left
            // unchanged for 500 ms reaches the filtering.
            if (cts != null) cts.Cancel(true);
            cts = new CancellationTokenSource();

            RunOnBackground(async () =>
            {
                await Task.Delay(500, cts.Token);
                // Empty text shows every vehicle, or with the switch on, only vehicles that have
                // at least one Online channel.
                if (string.IsNullOrWhiteSpace(args.NewTextValue))
                {
                    return IsShowVehicleTurnOnCameraOnly
                        ? ListVehicleChannelOrigin.Where(x =>
                            x.VehicleChannels.Any(y => y.ChannelStatus == CameraChannelStatus.Online)).ToList()
                        : ListVehicleChannelOrigin.ToList();
                }

                // With text, vehicles whose PrivateCode is null are excluded and the rest are
                // matched with UnSignContains. With the switch on, a vehicle also needs at least
                // one Online channel.
                return !IsShowVehicleTurnOnCameraOnly
                    ? ListVehicleChannelOrigin.Where(x =>
                        x.PrivateCode != null && x.PrivateCode.UnSignContains(args.NewTextValue))
                    : ListVehicleChannelOrigin.Where(x =>
                        x.VehicleChannels.Any(y => y.ChannelStatus == CameraChannelStatus.Online) && x.PrivateCode != null && x.PrivateCode.UnSignContains(args.NewTextValue));
            }, response =>
            {
                ListVehicleChannel = response.ToObservableCollection();
            });
        }

        private void GetListVehicle()
        {
            // Nothing loads unless both cached lists are non-empty.
            if (StaticSettings.ListMelleVioPackage != null && StaticSettings.ListMelleVioPackage.Count > 0 &&
                StaticSettings.ListVehicleOnline != null && StaticSettings.ListVehicleOnline.Count > 0)
            {
                var compact = _mapper.MapListProperties<PackageMelleVioDataCompact>(StaticSettings.ListMelleVioPackage);
                // Hidden vehicles are dropped, then an inner join on VehiclePlate keeps only
                // vehicles that have a package entry. A plate listed twice in the package data
                // yields two vehicles; each result keeps only the id, code and plate.
                var listVehicleOnline = _mapper
                    .MapListProperties<VehicleOnline>(StaticSettings.ListVehicleOnline
                        .Where(s => !s.Flags.IsHiddenAllFeature()).ToList()).Join(compact,
                        vehicleOnline => vehicleOnline.VehiclePlate, vehiclePackage => vehiclePackage.VehiclePlate,
                        (vehicleOnline, vehiclePackage) => new VehicleOnline()
                        {
                            VehicleId = vehicleOnline.VehicleId,
                            PrivateCode = vehicleOnline.PrivateCode,
                            VehiclePlate = vehicleOnline.VehiclePlate,
                        });
                // Sorted by PrivateCode so the list and the request below follow that order.
                ListVehicle = listVehicleOnline.OrderBy(x => x.PrivateCode).ToList();

                GetListVehicleChannel();
            }
        }

        private void GetListVehicleChannel()
        {
            RunOnBackground(async () =>
            {
                // Requests channels for every plate in ListVehicle, sending the language as an int
                // chosen from the current setting.
                var request = new VehicleListChannelRequest()
                {
                    ListVehiclePlate = ListVehicle.Select(x => x.VehiclePlate).ToList(),
                    XNCode = CurrentXNCode,
                    LanguageID = (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English),
                    AppID = (int)App.AppType
                };
                return await _monitorVideoService.GetListVehicleChannel(request);
            }, result =>
            {
                // Each channel gets its vehicle's id because SelectVehicleChannel finds the owning
                // vehicle through the tapped channel's VehicleId.
                foreach (var y in result)
                {
                    foreach (var x in y.VehicleChannels)
                    {
                        x.VehicleId = y.VehicleId;
                        foreach (var selectedItem in ListSelectedVehicleChannel)
                        {
                            foreach (var item in selectedItem.VehicleChannels)
                            {
                                // A channel is restored to Online only if the earlier selection
                                // had the same vehicle id and channel number marked Online. For
                                // example, vehicle 7 passed in with channels 1 and 2 Online
                                // returns both as Online and adds 2 to the counter.
                                if (y.VehicleId == selectedItem.VehicleId && x.Channel == item.Channel &&
                                    item.ChannelStatus == CameraChannelStatus.Online)
                                {
                                    x.ChannelStatus = item.ChannelStatus;
                                    CountVehicleChannel++;
                                }
                            }
                        }
                    }
                }

                ListVehicleChannelOrigin = result;
                ListVehicleChannel = ListVehicleChannelOrigin.ToObservableCollection();
            },null,null,null,true);
        }

        private void ShowHideVehicleTurnOnCamera()
        {
            // Runs on the main thread because it replaces the bound collection, and it filters by
            // SearchedText rather than event arguments.
            Device.BeginInvokeOnMainThread(() =>
            {
                ListVehicleChannel = IsShowVehicleTurnOnCameraOnly
                    ? ListVehicleChannelOrigin
                        .Where(x => x.VehicleChannels.Any(y => y.ChannelStatus == CameraChannelStatus.Online) && x.PrivateCode != null && x.PrivateCode.UnSignContains(SearchedText)).ToObservableCollection()
                    : ListVehicleChannelOrigin
                        .Where(x => x.PrivateCode.UnSignContains(SearchedText)).ToObservableCollection();
            });
        }

        private void SelectVehicleChannel(SfChip.SelectionChangingEventArgs args)
        {
            SafeExecute(() =>
            {
                // The tapped chip arrives as AddedItem or RemovedItem; both cases toggle the
                // channel, so no separate handling is needed.
                if (args != null && (args.AddedItem ?? args.RemovedItem) is VehicleChannelResponse selected)
                {
                    var vehicle =
                        ListVehicleChannel.FirstOrDefault(x => x.VehicleId == selected.VehicleId);
                    if (vehicle == null) return;
                    // A channel missing from the vehicle's Channels list skips the toggle and
                    // instead shows the alert offering to dial the hotline.
                    if (vehicle.Channels.IndexOf(selected.Channel) != -1)
                    {
                        // Disconnected channels cannot be toggled; cancelling the event keeps the
                        // chip's visual state unchanged.
                        if (selected.ChannelStatus != CameraChannelStatus.Disconnected)
                        {
                            if (selected.ChannelStatus != CameraChannelStatus.Online)
                            {
                                // Switching on is allowed only below the limit. With a maximum of
                                // 4 and the counter at 4, the tap is cancelled and the error is
                                // shown for 5000 ms.
                                if (CountVehicleChannel < MobileSettingHelper.ChannelCameraMaxCount)
                                {
                                    selected.ChannelStatus = CameraChannelStatus.Online;
                                    CountVehicleChannel++;
                                }
                                else
                                {
                                    args.Cancel = true;
                                    DisplayMessage.ShowMessageError(
                                        string.Format(
                                            "Số camera được bật đã đạt mức tối đa là {0}. Vui lòng tắt 1 camera khác trước",
                                            MobileSettingHelper.ChannelCameraMaxCount), 5000);
                                }
                            }
                            else
                            {
                                // Tapping an Online channel turns it off and frees one slot.
                                selected.ChannelStatus = CameraChannelStatus.Offline;
                                CountVehicleChannel--;
                            }
                        }
                        else
                        {
                            args.Cancel = true;
                            DisplayMessage.ShowMessageError("Kênh đang bị lỗi", 5000);
                        }
                    }
                    else
                    {
                        // The dialog is awaited on the main thread; a positive answer opens the
                        // phone dialer with the hotline number.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (await PageDialog.DisplayAlertAsync(MobileResource.Common_Label_Notification,
                                    string.Format(MobileResource.Camera_Message_Subscription_Not_Support_Channel2,
                                        MobileSettingHelper.HotlineGps), MobileResource.Common_Label_Contact,
                                    MobileResource.Common_Message_Skip))
                            {
                                PhoneDialer.Open(MobileSettingHelper.HotlineGps);
                            }
                        });
                    }
                }
            });
        }

        private void SaveVehicleChannel()
        {
            SafeExecute(async () =>
            {
                // Keeps vehicles that have at least one Online channel, then strips their other
                // channels. This changes the objects in ListVehicleChannelOrigin itself.
                var selectedVehicleChannel =
                    ListVehicleChannelOrigin.Where(x =>
                            x.VehicleChannels.Any(y => y.ChannelStatus == CameraChannelStatus.Online)).ToList();
                // ToList copies each channel list first, so Remove does not alter the sequence
                // being enumerated.
                foreach (var item in selectedVehicleChannel)
                foreach (var channel in item.VehicleChannels.ToList().Where(channel =>
                    channel.ChannelStatus != CameraChannelStatus.Online))
                    item.VehicleChannels.Remove(channel);

                var navPara = new NavigationParameters();
                // Same key that Initialize reads, so reopening this page restores these choices.
                navPara.Add("VehicleChannel", selectedVehicleChannel);
                await NavigationService.GoBackAsync(navPara);
            });
        }

        private void Reset()
        {
            SafeExecute(() =>
            {
                // Only vehicles in the shown, filtered list are reset, so Online channels hidden
                // by the current filter stay on and stay counted.
                foreach (var item in ListVehicleChannel)
                foreach (var channel in item.VehicleChannels
                    .Where(channel => channel.ChannelStatus == CameraChannelStatus.Online))
                {
                    channel.ChannelStatus = CameraChannelStatus.Offline;
                    // One decrement per channel switched off keeps the counter equal to the
                    // channels still Online.
                    CountVehicleChannel--;
                }
            });
        }

        #endregion Method
    }
}
