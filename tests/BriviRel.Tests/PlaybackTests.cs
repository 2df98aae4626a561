using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core;
using BriviRel.Core.Resources;
using BriviRel.Core.ViewModels;
using BriviRel.Core.ViewModels.Camera.PlaybackVideo;
using BriviRel.Core.Views;
using BriviRel.Entities;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Platform.Headless;
using Xamarin.Forms;
using Xunit;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Tests
{
    /// <summary>Area 8: camera playback (the time chart, the device's recordings, the cloud videos), export and images.</summary>
    public class PlaybackTests
    {
        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 10000);

        /// <summary>Signs in and picks the entry of the home menu from the vehicle list's title bar, as the user does.</summary>
        internal static async Task<Application> OpenFromHomeMenuAsync(string menuKey)
        {
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            var list = (GroupListVehicleViewModel)((MainPage)app.MainPage).CurrentPage.BindingContext;
            list.PushMenuItemLookUpPageCommand.Execute(null);
            await Until(() => AppHost.Shown(app) is MenuItemLookUpPage page && ((MenuItemLookUpViewModel)page.BindingContext).ListMenuItems.Any());
            var menu = (MenuItemLookUpViewModel)AppHost.Shown(app).BindingContext;
            menu.SelectMenuItemCommand.Execute(new ItemTappedEventArgs(menu.ListMenuItems.Single(x => x.MenuKey == menuKey)));
            return app;
        }

        private static async Task<PlaybackVideoPage> OpenPlaybackAsync()
        {
            var app = await OpenFromHomeMenuAsync("PlaybackVideoPage");
            await Until(() => AppHost.Shown(app) is PlaybackVideoPage);
            return (PlaybackVideoPage)AppHost.Shown(app);
        }

        /// <summary>Opens playback from the home menu and TAI-01's row of the chart: the device's tab lists its recordings of today.</summary>
        private static async Task<(PlaybackVideoPage Page, DevicePlaybackVideoModel Device)> OpenDeviceRecordingsAsync()
        {
            var page = await OpenPlaybackAsync();
            var chart = (CameraChartTimeViewModel)page.CurrentPage.BindingContext;
            await Until(() => !chart.IsBusy && chart.ChartItemsSource.Count == 2);

            Assert.Equal(new[] { "29B-333.44", "29C-123.45" }, chart.ChartItemsSource.Select(x => x.VehiclePlate));
            var tai = chart.ChartItemsSource[1];
            Assert.Equal(new[] { 2, 1, 1 }, tai.DeviceTimes.Select(x => x.Channel));
            Assert.Equal(110, tai.Height);
            Assert.Equal(new[] { "Channel 1" }, tai.CloudTimes.Select(x => x.ChannelName));

            chart.GotoResreamTabCommand.Execute(new ItemTappedEventArgs(tai));
            await Until(() => page.CurrentPage is DevicePlaybackPage);
            var device = (DevicePlaybackVideoModel)page.CurrentPage.BindingContext;
            await Until(() => device.VideoItemsSource.Count == 3);

            return (page, device);
        }

        [Fact]
        public async Task TheChartShowsTodaysRecordingsOfTheCamerasAndARowListsThatVehiclesRecordingsOnItsDevice()
        {
            var (_, device) = await OpenDeviceRecordingsAsync();

            Assert.Equal(new[] { MobileResource.Camera_Lable_AllChannel, "Kênh 1", "Kênh 2", "Kênh 3", "Kênh 4" }, device.ChannelCamera.VehicleChannels.Select(x => x.ChannelName));
            Assert.Equal(DateTime.Today, device.DateStart);
            Assert.Equal(new[] { 1, 2, 1 }, device.VideoItemsSource.Select(x => x.Channel));
        }

        [Fact]
        public async Task ATappedRecordingPlaysItsClip()
        {
            var (_, device) = await OpenDeviceRecordingsAsync();
            var app = Application.Current;
            device.VideoItemTapCommand.Execute(new ItemTappedEventArgs(device.VideoItemsSource.Last()));
            await Until(() => AppHost.Shown(app) is VideoPlaybackMediaPage);
            var media = (VideoPlaybackMediaViewModel)AppHost.Shown(app).BindingContext;
            await Until(() => media.CameraPlayer?.IsPlaying == true);

            Assert.EndsWith(".y4m", media.CameraPlayer.Link);
            Assert.Equal(("TAI-01", 1), (media.VideoTimeInfo.PrivateCode, media.VideoTimeInfo.Channel));
        }

        [Fact]
        public async Task ASpanOfARecordingIsUploadedAndTheCloudTabListsItButNotWithNoChannelPicked()
        {
            var (page, device) = await OpenDeviceRecordingsAsync();
            var app = Application.Current;
            var uploaded = GlobalResources.Current.TotalVideoUploaded;
            var recording = device.VideoItemsSource.Last();
            device.UploadToCloudInListTappedCommand.Execute(recording);
            await Until(() => AppHost.Shown(app) is UploadVideoPage);
            var upload = (UploadVideoViewModel)AppHost.Shown(app).BindingContext;
            await Until(() => upload.SelectedChannel?.Channel == 1);

            upload.SelectedChannel = null;
            upload.UploadCommand.Execute(null);
            Assert.Equal("Info: " + MobileResource.Get("UploadVideo_Message_RequiredChannel"), HeadlessPlatform.Shown.Last());
            upload.SelectedChannel = upload.ListChannel[0];
            upload.DateEnd = recording.StartTime.AddMinutes(10);
            upload.UploadCommand.Execute(null);
            await Until(() => page.CurrentPage is VideoCloudPage && PopupNavigation.Instance.PopupStack.LastOrDefault() is UploadVideoProssessPage);
            var cloud = (VideoCloudPageViewModel)page.CurrentPage.BindingContext;
            await Until(() => cloud.VideoItemsSource.Count == 2);

            Assert.Contains(cloud.VideoItemsSource, x => (x.StartTime, x.EndTime, x.Channel) == (recording.StartTime, recording.StartTime.AddMinutes(10), 1));
            Assert.Equal(uploaded + 1, GlobalResources.Current.TotalVideoUploaded);
        }

        [Fact]
        public async Task TheCloudTabListsTheUploadedVideoAndDownloadsItsClipToAFile()
        {
            var page = await OpenPlaybackAsync();
            page.CurrentPage = page.Children.OfType<VideoCloudPage>().Single();
            var cloud = (VideoCloudPageViewModel)page.CurrentPage.BindingContext;
            await Until(() => cloud.VideoItemsSource.Count == 1);

            var video = cloud.VideoItemsSource[0];
            Assert.Equal(("TAI-01", "Channel 1"), (video.VehicleName, video.ChannelName));
            cloud.DowloadVideoInListTappedCommand.Execute(video);
            await Until(() => cloud.DownloadedFile != null && !cloud.IsDownloading);

            Assert.StartsWith("YUV4MPEG2", File.ReadAllText(cloud.DownloadedFile).Substring(0, 9));
            Assert.Equal(100, cloud.ProgressValue);
        }

        [Fact]
        public async Task TheVehiclesExportEntryShowsItsCamerasWifiAndTurnsItOn()
        {
            var (app, _, page, list) = await VehicleListTests.OpenListAsync();
            await VehicleListTests.TapVehicleAsync(page, list, "TAI-01");
            await VehicleListTests.CloseVehiclePopupAsync("MenuPageItem", MenuKeyType.ExportVideo);
            await Until(() => AppHost.Shown(app) is ExportVideoPage);
            var export = (ExportVideoViewModel)AppHost.Shown(app).BindingContext;
            await Until(() => export.WifiName != null);

            Assert.Equal(("TAI-01", "BRV-CAM-1001", "cam1001wifi", false), (export.Vehicle.PrivateCode, export.WifiName, export.WifiPassword, export.IsHotspotOn));
            export.SetHostspotCommand.Execute(null);
            await Until(() => export.IsHotspotOn);
        }
    
        [Fact]
        public async Task TheVehiclesImagesOpenOneOnTheMapAndTheEditorSavesAnEditedCopy()
        {
            var (app, _, page, list) = await VehicleListTests.OpenListAsync();
            await VehicleListTests.TapVehicleAsync(page, list, "TAI-01");
            await VehicleListTests.CloseVehiclePopupAsync("MenuPageItem", MenuKeyType.Images);
            await Until(() => AppHost.Shown(app) is ImageManagingPage);
            var images = (ImageManagingViewModel)AppHost.Shown(app).BindingContext;
            await Until(() => images.ListImage.Count == 4);

            Assert.Equal(new[] { 1, 2, 1, 2 }, images.ListImage.Select(x => x.Channel));
            Assert.Equal(DateTime.Today.AddMinutes(20), images.ListImage[0].Time);
            images.TapImageCommand.Execute(new ItemTappedEventArgs(images.ListImage[1]));
            await Until(() => AppHost.Shown(app) is ImageDetailPage);
            var detail = (CameraDetailViewModel)AppHost.Shown(app).BindingContext;
            await Until(() => detail.ImageCamera.CurrentAddress != null);

            Assert.Equal(("Channel 2", "2/2", 21.0285), (detail.ImageCamera.ChannelName, detail.PositionString, detail.Pins.Single().Position.Latitude));
            detail.TabImageCommand.Execute(null);
            await Until(() => AppHost.Shown(app) is ImageEditorPage);
            var editor = (ImageEditorViewModel)AppHost.Shown(app).BindingContext;
            AppHost.Shown(app).FindByName<Syncfusion.SfImageEditor.XForms.SfImageEditor>("ImgEditor").Save();

            Assert.Equal(File.ReadAllBytes(detail.DownloadedFile), File.ReadAllBytes(editor.SavedFile));
            Assert.NotEqual(detail.DownloadedFile, editor.SavedFile);
        }
    }
}
