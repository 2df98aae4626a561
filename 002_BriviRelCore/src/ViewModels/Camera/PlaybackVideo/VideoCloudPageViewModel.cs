/*
 * Looks up the camera videos stored in the cloud for one vehicle, channel and time span, and lets
 * the user play or download them. When a vehicle arrives through navigation, GetListChannel loads
 * its channels and puts an "all channels" entry (channel 0) first, selects that entry and then
 * runs Search. Search also runs when the page first appears and each time the tab becomes active
 * again. Each search replaces both lists: uploads still under way or failed go to ListVideoUpload,
 * and finished uploads go to VideoItemsSource. Only one download can run at a time, because the
 * IsDownloading flag blocks further taps.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using BriviRel.Core.Resources;
using BriviRel.Core.ViewModels.Base;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities;
using BriviRel.Utilities.Constant;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Essentials;

namespace BriviRel.Core.ViewModels.Camera.PlaybackVideo
{
    /// <summary>
    /// The "Download and Cloud" tab: the spans uploaded from the cameras to the cloud, by vehicle,
    /// channel and time; the uploads still under way apart, the uploaded ones played or downloaded.
    /// </summary>
    public class VideoCloudPageViewModel : TabbedPageChildVMBase
    {
        /// <summary>
        /// This one service gives the channel list, the cloud video list and the file bytes for a
        /// download.
        /// </summary>
        private readonly IStreamCameraService streamCameraService;

        public VideoCloudPageViewModel(INavigationService navigationService, IStreamCameraService streamCameraService) : base(navigationService)
        {
            this.streamCameraService = streamCameraService;
            SearchCommand = new DelegateCommand(Search);
            SelectVehicleCameraCommand = new DelegateCommand(SelectVehicleCamera);
            VideoItemTapCommand = new DelegateCommand<CameraUploadVideo>(PlayVideo);
            DowloadVideoInListTappedCommand = new DelegateCommand<CameraUploadVideo>(DownloadVideo);
            // The default span covers the whole of today, from 00:00 through 23:59.
            dateStart = DateTime.Today;
            // Adding a day and subtracting one minute gives 23:59 of today, so the span does not
            // reach into tomorrow's 00:00.
            dateEnd = DateTime.Today.AddDays(1).AddMinutes(-1);
        }

        public ICommand SearchCommand { get; }

        public ICommand SelectVehicleCameraCommand { get; }

        public ICommand VideoItemTapCommand { get; }

        public ICommand DowloadVideoInListTappedCommand { get; }

        private CameraLookUpVehicleModel vehicle;
        public CameraLookUpVehicleModel Vehicle { get => vehicle; set => SetProperty(ref vehicle, value); }

        private DateTime dateStart;
        public DateTime DateStart { get => dateStart; set => SetProperty(ref dateStart, value); }

        private DateTime dateEnd;
        public DateTime DateEnd { get => dateEnd; set => SetProperty(ref dateEnd, value); }

        /// <summary>
        /// The page starts with an empty channel list, so bindings have a list to read before any
        /// vehicle is chosen.
        /// </summary>
        private VehicleListChannelResponse channelCamera = new VehicleListChannelResponse { VehicleChannels = new List<VehicleChannelResponse>() };
        public VehicleListChannelResponse ChannelCamera { get => channelCamera; set => SetProperty(ref channelCamera, value); }

        private VehicleChannelResponse selectedChannel;
        public VehicleChannelResponse SelectedChannel { get => selectedChannel; set => SetProperty(ref selectedChannel, value); }

        /// <summary>
        /// Search replaces this collection with a new one on each run instead of changing it in
        /// place, and the view rebinds through SetProperty.
        /// </summary>
        private ObservableCollection<CameraUploadVideo> listVideoUpload = new ObservableCollection<CameraUploadVideo>();
        /// <summary>The uploads not yet done, or failed.</summary>
        public ObservableCollection<CameraUploadVideo> ListVideoUpload { get => listVideoUpload; set => SetProperty(ref listVideoUpload, value); }

        private ObservableCollection<CameraUploadVideo> videoItemsSource = new ObservableCollection<CameraUploadVideo>();
        /// <summary>The videos on the cloud.</summary>
        public ObservableCollection<CameraUploadVideo> VideoItemsSource { get => videoItemsSource; set => SetProperty(ref videoItemsSource, value); }

        /// <summary>
        /// This is true when the search returned anything, even if none of it has finished
        /// uploading.
        /// </summary>
        private bool isHasData;
        public bool IsHasData { get => isHasData; set => SetProperty(ref isHasData, value); }

        /// <summary>
        /// This flag is raised for the whole of a download and lowered in a finally block;
        /// DownloadVideo ignores taps while it is set.
        /// </summary>
        private bool isDownloading;
        public bool IsDownloading { get => isDownloading; set => SetProperty(ref isDownloading, value); }

        private double progressValue;
        /// <summary>How much of the download is done, in percent.</summary>
        public double ProgressValue { get => progressValue; set => SetProperty(ref progressValue, value); }

        /// <summary>Where the last download was written.</summary>
        public string DownloadedFile { get; private set; }

        public override void OnPageAppearingFirstTime()
        {
            base.OnPageAppearingFirstTime();
            // No vehicle has been picked at this point, so the first search sends a null plate and
            // channel 0.
            Search();
        }

        /// <summary>Back on the tab (after an upload, say), the list is searched again.</summary>
        public override void OnIsActiveChanged(object sender, EventArgs e)
        {
            // Only becoming active triggers a search; leaving the tab does nothing.
            if (IsActive)
            {
                Search();
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The vehicle picked in the camera lookup; its channels are loaded and its videos searched.
            if (parameters.TryGetValue("Vehicle", out CameraLookUpVehicleModel picked) && picked != null)
            {
                Vehicle = picked;
                GetListChannel();
            }
        }

        private void SelectVehicleCamera()
        {
            SafeExecute(async () =>
            {
                // The lookup page opens inside a navigation page, using Prism's modal and animated
                // flags; the chosen vehicle comes back through OnNavigatedTo.
                await NavigationService.NavigateAsync("BaseNavigationPage/VehicleCameraLookup", null, true, true);
            });
        }

        private void GetListChannel()
        {
            // Channels are requested for this vehicle's plate only, and the language ID follows
            // the current language setting.
            RunOnBackground(async () => await streamCameraService.GetListVehicleChannel(new VehicleListChannelRequest
            {
                ListVehiclePlate = new List<string> { Vehicle.VehiclePlate },
                XNCode = CurrentXNCode,
                LanguageID = (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English),
                AppID = (int)App.AppType
            }), result =>
            {
                // Only the first entry of the response is used; a null result or a missing entry
                // gives an empty list, so the insert below still works.
                var channels = result?.FirstOrDefault()?.VehicleChannels ?? new List<VehicleChannelResponse>();
                // A channel 0 entry is put first as "all channels"; Search also sends 0 when no
                // channel is selected, so 0 stands for every channel.
                channels.Insert(0, new VehicleChannelResponse { Channel = 0, ChannelName = MobileResource.Camera_Lable_AllChannel });
                ChannelCamera = new VehicleListChannelResponse { VehiclePlate = Vehicle.VehiclePlate, Channels = result?.FirstOrDefault()?.Channels, VehicleChannels = channels };
                // Selecting the inserted entry makes the search that follows cover every channel
                // of the new vehicle.
                SelectedChannel = channels[0];
                Search();
            });
        }

        private void Search()
        {
            // If the start is later than the end (for example 10:00 to 09:00 on the same day), a
            // message is shown, no request is sent and both lists keep their old contents.
            if (DateStart > DateEnd)
            {
                DisplayMessage.ShowMessageInfo(MobileResource.Route_Label_StartDateMustSmallerThanEndDate);
                return;
            }
            // Vehicle and SelectedChannel may both be null here; the request then carries a null
            // plate and channel 0.
            RunOnBackground(async () => await streamCameraService.GetListVideoCloud(new CameraPlaybackInfoRequest
            {
                XnCode = CurrentXNCode,
                CompanyID = CurrentComanyID,
                VehiclePlate = Vehicle?.VehiclePlate,
                Channel = SelectedChannel?.Channel ?? 0,
                FromDate = DateStart,
                ToDate = DateEnd,
                LanguageID = (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English)
            }), result =>
            {
                // A null result counts as empty, so both lists are cleared and IsHasData becomes
                // false.
                result = result ?? new List<CameraUploadVideo>();
                // Every status other than Uploaded, failures included, is put in the upload list.
                ListVideoUpload = new ObservableCollection<CameraUploadVideo>(result.Where(x => x.Status != CameraUploadStatus.Uploaded));
                VideoItemsSource = new ObservableCollection<CameraUploadVideo>(result.Where(x => x.Status == CameraUploadStatus.Uploaded));
                IsHasData = result.Count > 0;
            }, null, null, null, true);
        }

        private void PlayVideo(CameraUploadVideo video)
        {
            if (video == null || string.IsNullOrEmpty(video.Link))
            {
                return;
            }
            SafeExecute(async () =>
            {
                // The link is resolved against the API endpoint with the standard Uri rules, so a
                // relative link lands under the endpoint and an absolute link replaces it; the
                // device then opens the result.
                await Launcher.OpenAsync(new Uri(new Uri(ServerConfig.ApiEndpoint), video.Link));
            });
        }

        private void DownloadVideo(CameraUploadVideo video)
        {
            // A tap made while another download is running is dropped rather than queued.
            if (video == null || string.IsNullOrEmpty(video.Link) || IsDownloading)
            {
                return;
            }
            SafeExecute(async () =>
            {
                IsDownloading = true;
                // The progress has no steps in between: it is reset to 0 here and set to 100 only
                // after the file is written.
                ProgressValue = 0;
                try
                {
                    var content = await streamCameraService.DownloadFile(video.Link);
                    // When there is no content, an error is shown and the method returns; the
                    // finally block still clears IsDownloading.
                    if (content == null)
                    {
                        DisplayMessage.ShowMessageError(MobileResource.Get("Camera_Message_DownloadVideoError"));
                        return;
                    }
                    // The file name takes the form "{VehicleName}_{Channel}_{yyyyMMddHHmmss}" plus
                    // the link's extension, so downloading the same video again writes over the
                    // same file in the cache directory.
                    var file = Path.Combine(FileSystem.CacheDirectory, $"{video.VehicleName}_{video.Channel}_{video.StartTime:yyyyMMddHHmmss}{Path.GetExtension(video.Link)}");
                    File.WriteAllBytes(file, content);
                    // The path is recorded only after the write has succeeded.
                    DownloadedFile = file;
                    ProgressValue = 100;
                    DisplayMessage.ShowMessageSuccess(MobileResource.Get("Camera_Message_DownloadVideoSuccess"));
                }
                finally
                {
                    // Running in finally clears the flag on the error return and on any exception,
                    // so later taps still work.
                    IsDownloading = false;
                }
            });
        }
    }
}
