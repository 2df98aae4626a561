/*
 * Initialize reads one of two parameter types under "UploadVideo" into Vehicle, the span and a
 * wanted channel number, then fetches the vehicle's channels and preselects that number among
 * them. Upload checks channel and span, counts the upload in GlobalResources before the call and
 * takes the count back if the call fails. On success it goes back with "GotoMyVideoPage" and then
 * opens UploadVideoProssessPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// Uploads a span of a recording on the vehicle's device to the cloud (UploadVideoPage): the
    /// recording handed on gives the vehicle, channel and span, which the user may narrow; once the
    /// device took the request the page closes onto the cloud tab, and the uploads' banner shows.
    /// </summary>
    public class UploadVideoViewModel : ViewModelBase
    {
        private readonly IStreamCameraService streamCameraService;

        public UploadVideoViewModel(INavigationService navigationService, IStreamCameraService streamCameraService) : base(navigationService)
        {
            this.streamCameraService = streamCameraService;
            UploadCommand = new DelegateCommand(Upload);
        }

        public ICommand UploadCommand { get; }

        /// <summary>
        /// Starts empty so the bindings and the channel request do not meet null before Initialize
        /// sets it.
        /// </summary>
        private CameraLookUpVehicleModel vehicle = new CameraLookUpVehicleModel();
        public CameraLookUpVehicleModel Vehicle { get => vehicle; set => SetProperty(ref vehicle, value); }

        private List<VehicleChannelResponse> listChannel = new List<VehicleChannelResponse>();
        public List<VehicleChannelResponse> ListChannel { get => listChannel; set => SetProperty(ref listChannel, value); }

        private VehicleChannelResponse selectedChannel;
        public VehicleChannelResponse SelectedChannel { get => selectedChannel; set => SetProperty(ref selectedChannel, value); }

        /// <summary>
        /// Both dates stay DateTime.MinValue when no recording came, and Upload then refuses the
        /// equal span.
        /// </summary>
        private DateTime dateStart;
        public DateTime DateStart { get => dateStart; set => SetProperty(ref dateStart, value); }

        private DateTime dateEnd;
        public DateTime DateEnd { get => dateEnd; set => SetProperty(ref dateEnd, value); }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            var channel = 0;
            // A recording of the device's list, or the span asked of a device that only records.
            if (parameters.TryGetValue("UploadVideo", out RestreamVideoTimeInfo video) && video != null)
            {
                Vehicle = new CameraLookUpVehicleModel { VehicleId = video.VehicleID, VehiclePlate = video.VehiclePlate, PrivateCode = video.PrivateCode };
                channel = video.Channel;
                DateStart = video.StartTime;
                DateEnd = video.EndTime;
            }
            else if (parameters.TryGetValue("UploadVideo", out CameraUploadRequest request) && request != null)
            {
                // The request's plate may carry a "_C" suffix: plate ABC_C matches the online
                // vehicle ABC, and ABC matches ABC directly.
                var online = StaticSettings.ListVehicleOnline?.FirstOrDefault(x => x.VehiclePlate + "_C" == request.VehiclePlate || x.VehiclePlate == request.VehiclePlate);
                // When no online vehicle matches, the id is 0 and the plate stands in for the
                // private code; the plate kept is the request's own, suffix included.
                Vehicle = new CameraLookUpVehicleModel { VehicleId = online?.VehicleId ?? 0, VehiclePlate = request.VehiclePlate, PrivateCode = online?.PrivateCode ?? request.VehiclePlate };
                channel = request.Channel;
                DateStart = request.FromDate;
                DateEnd = request.ToDate;
            }
            else
            {
                // Without either parameter no channels are fetched, so ListChannel stays empty and
                // Upload will refuse.
                return;
            }
            RunOnBackground(async () => await streamCameraService.GetListVehicleChannel(new VehicleListChannelRequest
            {
                ListVehiclePlate = new List<string> { Vehicle.VehiclePlate },
                XNCode = CurrentXNCode,
                LanguageID = (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English),
                AppID = (int)App.AppType
            }), result =>
            {
                // Only the first result's channels are taken, as a single plate was asked for; no
                // result gives an empty list.
                ListChannel = result?.FirstOrDefault()?.VehicleChannels ?? new List<VehicleChannelResponse>();
                // Null when the wanted channel is not among them, and the user must pick one
                // before Upload goes on.
                SelectedChannel = ListChannel.FirstOrDefault(x => x.Channel == channel);
            });
        }

        private void Upload()
        {
            // Channels numbered 0 or below are refused as well as no selection.
            if (SelectedChannel == null || SelectedChannel.Channel <= 0)
            {
                DisplayMessage.ShowMessageInfo(MobileResource.Get("UploadVideo_Message_RequiredChannel"));
                return;
            }
            if (DateStart >= DateEnd)
            {
                DisplayMessage.ShowMessageInfo(MobileResource.Route_Label_StartDateMustSmallerThanEndDate);
                return;
            }
            SafeExecute(async () =>
            {
                // Counted before the call so the banner includes it; the null branch below takes
                // it back, so the count only stays raised for requests that got a reply.
                GlobalResources.Current.TotalVideoUpload++;
                var uploaded = await streamCameraService.UploadToCloud(new CameraUploadRequest
                {
                    CustomerId = CurrentXNCode,
                    VehiclePlate = Vehicle.VehiclePlate,
                    Channel = SelectedChannel.Channel,
                    FromDate = DateStart,
                    ToDate = DateEnd
                });
                if (uploaded == null)
                {
                    GlobalResources.Current.TotalVideoUpload--;
                    DisplayMessage.ShowMessageError(MobileResource.Get("UploadVideo_Message_UploadError"));
                    return;
                }
                // TotalVideoUploaded rises only when the reply already says Uploaded; other
                // statuses leave the upload counted as under way.
                if (uploaded.Status == CameraUploadStatus.Uploaded)
                {
                    GlobalResources.Current.TotalVideoUploaded++;
                }
                // Closing first hands the previous page "GotoMyVideoPage", then the banner opens
                // over it.
                await NavigationService.GoBackAsync(new NavigationParameters { { "GotoMyVideoPage", true } });
                await NavigationService.NavigateAsync("UploadVideoProssessPage");
            });
        }
    }
}
