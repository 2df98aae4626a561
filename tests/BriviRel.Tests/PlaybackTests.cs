/*
 * Exercises camera playback, cloud videos, Wi-Fi export and camera images through their pages and
 * view models after sign-in. Shared helpers open playback from the home menu and read the time
 * chart, then go from TAI-01's chart row into the device recordings tab, where several tests
 * start. WatchChannelsAsync opens the page with one player per channel from that tab. Tests then
 * run commands and wait with Until for the shown page, a count or a player state to settle. Tests
 * that don't get the app back from a helper read Application.Current instead.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core;
using BriviRel.Core.Resources;
using BriviRel.Core.ViewModels;
using BriviRel.Core.ViewModels.Camera.PlaybackVideo;
using BriviRel.Core.Views;
using BriviRel.Core.Views.Camera.MonitoringImage;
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
        /// <summary>
        /// The shared wait limit; the waits for clips to play to their end pass a larger limit,
        /// 30000, to AppHost.Until directly.
        /// </summary>
        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 10000);

        /// <summary>Signs in and picks the entry of the home menu from the vehicle list's title bar, as the user does.</summary>
        internal static async Task<Application> OpenFromHomeMenuAsync(string menuKey, Application app = null)
        {
            // Signs in only when no app is passed, so a caller can hand in an app already signed
            // in with another account, as the partner test does.
            app ??= (await VehicleOnlineTests.SignInAsync()).App;
            await AppHost.OpenMenuItemAsync(app, menuKey);
            return app;
        }

        internal static async Task<PlaybackVideoPage> OpenPlaybackAsync(Application app = null)
        {
            // Opens the home menu's playback entry and returns the tabbed page once it is the page
            // on screen.
            app = await OpenFromHomeMenuAsync("PlaybackVideoPage", app);
            await Until(() => AppHost.Shown(app) is PlaybackVideoPage);
            return (PlaybackVideoPage)AppHost.Shown(app);
        }

        /// <summary>Opens playback from the home menu and TAI-01's row of the chart: the device's tab lists its recordings of today.</summary>
        internal static async Task<(PlaybackVideoPage Page, DevicePlaybackVideoModel Device)> OpenDeviceRecordingsAsync(Application app = null)
        {
            var page = await OpenPlaybackAsync(app);
            // The chart is the tab that is current when the page opens. It loads while IsBusy is
            // set, so the wait requires both that loading ended and that both camera vehicles
            // arrived.
            var chart = (CameraChartTimeViewModel)page.CurrentPage.BindingContext;
            await Until(() => !chart.IsBusy && chart.ChartItemsSource.Count == 2);

            Assert.Equal(new[] { "29B-333.44", "29C-123.45" }, chart.ChartItemsSource.Select(x => x.VehiclePlate));
            // Index 1 relies on the plate order asserted just above: 29C-123.45, the plate of
            // TAI-01, is the second row.
            var tai = chart.ChartItemsSource[1];
            Assert.Equal(new[] { 2, 1, 1 }, tai.DeviceTimes.Select(x => x.Channel));
            Assert.Equal(110, tai.Height);
            // The row's cloud segments are a separate list from its device segments; here only one
            // cloud video exists, on channel 1.
            Assert.Equal(new[] { "Channel 1" }, tai.CloudTimes.Select(x => x.ChannelName));

            // Tapping the row switches the same tabbed page to the device tab, which then loads
            // the vehicle's recordings. Three are expected, as many as the row's device segments.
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

            // The channel list starts with the all-channels entry from the resources, then four
            // numbered channels, though the recordings are only on channels 1 and 2.
            Assert.Equal(new[] { MobileResource.Camera_Lable_AllChannel, "Kênh 1", "Kênh 2", "Kênh 3", "Kênh 4" }, device.ChannelCamera.VehicleChannels.Select(x => x.ChannelName));
            Assert.Equal(DateTime.Today, device.DateStart);
            // The tab lists the recordings as channels 1, 2, 1, while the chart row gave 2, 1, 1;
            // each order is checked as it stands.
            Assert.Equal(new[] { 1, 2, 1 }, device.VideoItemsSource.Select(x => x.Channel));
        }

        [Fact]
        public async Task TheChartOfACompanyWithNoCameraVehiclesStopsLoading()
        {
            // Signs in with the partner account, whose company has no camera vehicles, and passes
            // that app in, so the helper does not sign in again.
            var page = await OpenPlaybackAsync((await VehicleOnlineTests.SignInAsync("partner", "Partner@2024")).App);
            var chart = (CameraChartTimeViewModel)page.CurrentPage.BindingContext;
            // Only the end of loading is awaited, since an empty chart has no count to wait for.
            // The test fails if IsBusy never clears.
            await Until(() => !chart.IsBusy);
            Assert.Empty(chart.ChartItemsSource);
        }

        [Fact]
        public async Task TheVehicleSheetsVideoPlaybackChartsThatVehicleAlone()
        {
            var (app, _, page, list) = await VehicleListTests.OpenListAsync();
            await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.Photos>();
            await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageWrite>();
            await VehicleListTests.TapVehicleAsync(page, list, "TAI-01");
            // The vehicle popup is closed through its video-playback menu item. That opens the
            // playback page limited to the vehicle tapped.
            await VehicleListTests.CloseVehiclePopupAsync("MenuPageItem", MenuKeyType.VideoPlayback);
            await Until(() => AppHost.Shown(app) is PlaybackVideoPage);
            var chart = (CameraChartTimeViewModel)((PlaybackVideoPage)AppHost.Shown(app)).CurrentPage.BindingContext;
            await Until(() => !chart.IsBusy && chart.ChartItemsSource.Count == 1);

            // LstVehicleView holds the private code of the single charted vehicle, and the one row
            // carries that vehicle's plate.
            Assert.Equal("TAI-01", chart.LstVehicleView);
            Assert.Equal("29C-123.45", chart.ChartItemsSource[0].VehiclePlate);
            Assert.Equal(new[] { 2, 1, 1 }, chart.ChartItemsSource[0].DeviceTimes.Select(x => x.Channel));
        }

        [Fact]
        public async Task ATappedRecordingPlaysItsClip()
        {
            var (_, device) = await OpenDeviceRecordingsAsync();
            // The helper signs in internally and does not return the app, so the running
            // application is taken from Application.Current.
            var app = Application.Current;
            // The last recording is on channel 1 (the list runs 1, 2, 1), which is the channel
            // asserted on VideoTimeInfo below.
            device.VideoItemTapCommand.Execute(new ItemTappedEventArgs(device.VideoItemsSource.Last()));
            await Until(() => AppHost.Shown(app) is VideoPlaybackMediaPage);
            var media = (VideoPlaybackMediaViewModel)AppHost.Shown(app).BindingContext;
            // CameraPlayer is null until the media page has set it up, hence the null-conditional
            // check before IsPlaying.
            await Until(() => media.CameraPlayer?.IsPlaying == true);

            // Clips here are .y4m files, the same format whose header the cloud download test
            // reads.
            Assert.EndsWith(".y4m", media.CameraPlayer.Link);
            Assert.Equal(("TAI-01", 1), (media.VideoTimeInfo.PrivateCode, media.VideoTimeInfo.Channel));
        }

        /// <summary>The device's tab's "several channels" button, as the user taps it: the page of one player per channel.</summary>
        private static async Task<VideoPlaybackMediaMutipleChannelViewModel> WatchChannelsAsync(DevicePlaybackVideoModel device)
        {
            // Read before the command runs, so the wait checks the page the command puts on
            // screen.
            var app = Application.Current;
            device.WatchMutipleChannelPlaybackCommand.Execute(null);
            await Until(() => AppHost.Shown(app) is VideoPlaybackMediaMutipleChannelPage);
            return (VideoPlaybackMediaMutipleChannelViewModel)AppHost.Shown(app).BindingContext;
        }

        [Fact]
        public async Task TheDaysRecordingsPlayOnTheirChannelsSideBySideThenTheNextOnesAndThePickedChannels()
        {
            var (_, device) = await OpenDeviceRecordingsAsync();
            var app = Application.Current;
            var media = await WatchChannelsAsync(device);
            // CameraPlayers can be null while the page loads, so the count is null-checked before
            // every player is required to be playing.
            await Until(() => media.CameraPlayers?.Count == 2 && media.CameraPlayers.All(x => x.IsPlaying));

            // Two players, one for each channel that recorded at the start of the day, in channel
            // order.
            Assert.Equal(new[] { (1, "Kênh 1"), (2, "Kênh 2") }, media.CameraPlayers.Select(x => (x.Channel, x.ChannelName)));
            Assert.All(media.CameraPlayers, x => Assert.EndsWith(".y4m", x.Link));
            // CurrentTime reads as the start time, the date, then the end time; the first clips
            // run from midnight to half past.
            Assert.Equal($"00:00:00 - {DateTime.Today:dd/MM/yyyy} 00:30:00", media.CurrentTime);
            // Both clips played to their end: channel 1 goes on with its next recording, channel 2 has none.
            await AppHost.Until(() => media.CameraPlayers.Count == 1 && media.CameraPlayers[0].IsPlaying && media.CurrentTime == $"07:00:00 - {DateTime.Today:dd/MM/yyyy} 07:45:00", 30000);

            media.IsAutoViewNextVideo = false;
            media.SelectVehicleChannelCommand.Execute();
            // The wait requires both the picker page and its four channel options, because
            // DataSearch is null-checked and filled after the page appears.
            await Until(() => AppHost.Shown(app) is ComboboxMultiSelectPage page && ((ComboboxPageMultiSelectViewModel)page.BindingContext).DataSearch?.Count == 4);
            var picker = (ComboboxPageMultiSelectViewModel)AppHost.Shown(app).BindingContext;
            // Only channel 1 is ticked, matching the single player still running.
            Assert.Equal(new[] { true, false, false, false }, picker.DataSearch.Select(x => x.IsSelected));
            // Tapping the second option adds channel 2, and confirming returns to the media page
            // with one player per ticked channel.
            picker.SelectedValueCommand.Execute(new ItemTappedEventArgs(picker.DataSearch[1]));
            picker.ConfirmCommand.Execute(null);
            await Until(() => media.CameraPlayers.Count == 2 && media.CameraPlayers.All(x => x.IsPlaying));

            // Channel 1 keeps its next recording from 07:00, while channel 2 starts again from its
            // recording at midnight.
            Assert.Equal(new[] { (1, DateTime.Today.AddHours(7)), (2, DateTime.Today) }, media.CameraPlayers.Select(x => (x.Channel, x.DayStart)));
        }

        [Fact]
        public async Task ChannelsPickedAgainGoOnWithTheirNextRecordingsWhenTheirClipsEnd()
        {
            var (_, device) = await OpenDeviceRecordingsAsync();
            var app = Application.Current;
            // Starts from the same two playing players as the test above, then changes the
            // channels.
            var media = await WatchChannelsAsync(device);
            await Until(() => media.CameraPlayers?.Count == 2 && media.CameraPlayers.All(x => x.IsPlaying));

            // Auto-next is off while the channels are picked, then on again for the picked ones.
            media.IsAutoViewNextVideo = false;
            media.SelectVehicleChannelCommand.Execute();
            await Until(() => AppHost.Shown(app) is ComboboxMultiSelectPage page && ((ComboboxPageMultiSelectViewModel)page.BindingContext).DataSearch?.Count == 4);
            var picker = (ComboboxPageMultiSelectViewModel)AppHost.Shown(app).BindingContext;
            // Here two players were running when the picker opened; tapping the second option and
            // confirming leaves a single player, so channel 2 drops out.
            picker.SelectedValueCommand.Execute(new ItemTappedEventArgs(picker.DataSearch[1]));
            picker.ConfirmCommand.Execute(null);
            await Until(() => media.CameraPlayers.Count == 1 && media.CameraPlayers[0].IsPlaying);
            media.IsAutoViewNextVideo = true;

            // Its clip played to its end: channel 1 goes on with its next recording.
            await AppHost.Until(() => media.SelectedItem.IsPlaying && media.CurrentTime == $"07:00:00 - {DateTime.Today:dd/MM/yyyy} 07:45:00", 30000);
        }

        [Fact]
        public async Task ASpanPlaysOnlyTheChannelsThatRecordedInItAndASpanOverTwoDaysOpensNothing()
        {
            var (_, device) = await OpenDeviceRecordingsAsync();
            var app = Application.Current;
            (device.DateStart, device.DateEnd) = (DateTime.Today.AddHours(7), DateTime.Today.AddHours(8));
            var media = await WatchChannelsAsync(device);
            await Until(() => media.CameraPlayers?.Count == 1 && media.CameraPlayers[0].IsPlaying);

            Assert.Equal((1, DateTime.Today.AddHours(7)), (media.CameraPlayers[0].Channel, media.CameraPlayers[0].DayStart));
            // Closing returns to the playback page, so the next span is opened from the same
            // device tab.
            media.ClosePageCommand.Execute(null);
            await Until(() => AppHost.Shown(app) is PlaybackVideoPage);

            (device.DateStart, device.DateEnd) = (DateTime.Today.AddHours(12), DateTime.Today.AddHours(13));
            media = await WatchChannelsAsync(device);
            // The address of the vehicle comes once the recordings of the span have been asked for.
            await Until(() => media.CurrentAddress != null);
            // Nothing was recorded from 12:00 to 13:00. After the request finishes, shown by the
            // address, CameraPlayers stays null rather than becoming an empty list.
            Assert.Null(media.CameraPlayers);
            media.ClosePageCommand.Execute(null);
            await Until(() => AppHost.Shown(app) is PlaybackVideoPage);

            // Starting at 23:00 yesterday makes the span cross midnight; DateEnd keeps 13:00 today
            // from the step before.
            device.DateStart = DateTime.Today.AddDays(-1).AddHours(23);
            device.WatchMutipleChannelPlaybackCommand.Execute(null);
            // The refusal is checked straight after the command with no wait: the headless
            // platform has recorded the info message, and the playback page is still on screen.
            Assert.Equal("Info: " + MobileResource.Common_Message_RequiredDateTimeOver, HeadlessPlatform.Shown.Last());
            Assert.IsType<PlaybackVideoPage>(AppHost.Shown(app));
        }

        [Fact]
        public async Task ASpanOfARecordingIsUploadedAndTheCloudTabListsItButNotWithNoChannelPicked()
        {
            var (page, device) = await OpenDeviceRecordingsAsync();
            var app = Application.Current;
            // The total is read before uploading, so the check below is by difference, whatever
            // the shared resources held already.
            var uploaded = GlobalResources.Current.TotalVideoUploaded;
            var recording = device.VideoItemsSource.Last();
            // The recording itself is the command parameter, not wrapped in tap event args as the
            // list-tap commands are.
            device.UploadToCloudInListTappedCommand.Execute(recording);
            await Until(() => AppHost.Shown(app) is UploadVideoPage);
            var upload = (UploadVideoViewModel)AppHost.Shown(app).BindingContext;
            // The upload page fills in its channel list and picks channel 1, the channel of the
            // recording.
            await Until(() => upload.SelectedChannel?.Channel == 1);

            upload.SelectedChannel = null;
            // With no channel selected, the command shows the required-channel message instead of
            // uploading.
            upload.UploadCommand.Execute(null);
            Assert.Equal("Info: " + MobileResource.Get("UploadVideo_Message_RequiredChannel"), HeadlessPlatform.Shown.Last());
            upload.SelectedChannel = upload.ListChannel[0];
            // A ten-minute span from the recording's start is uploaded, and that same start and
            // end are then looked for in the cloud list.
            upload.DateEnd = recording.StartTime.AddMinutes(10);
            upload.UploadCommand.Execute(null);
            // A valid upload switches the playback page to its cloud tab and shows the progress
            // popup on top.
            await Until(() => page.CurrentPage is VideoCloudPage && PopupNavigation.Instance.PopupStack.LastOrDefault() is UploadVideoProssessPage);
            var cloud = (VideoCloudPageViewModel)page.CurrentPage.BindingContext;
            // Two entries: the uploaded video already present, as the cloud download test sees,
            // and the new upload.
            await Until(() => cloud.VideoItemsSource.Count == 2);

            Assert.Contains(cloud.VideoItemsSource, x => (x.StartTime, x.EndTime, x.Channel) == (recording.StartTime, recording.StartTime.AddMinutes(10), 1));
            Assert.Equal(uploaded + 1, GlobalResources.Current.TotalVideoUploaded);
        }

        [Fact]
        public async Task TheCloudTabListsTheUploadedVideoAndDownloadsItsClipToAFile()
        {
            var page = await OpenPlaybackAsync();
            // The cloud tab is selected directly among the tabbed page's children instead of being
            // reached through an upload.
            page.CurrentPage = page.Children.OfType<VideoCloudPage>().Single();
            var cloud = (VideoCloudPageViewModel)page.CurrentPage.BindingContext;
            await Until(() => cloud.VideoItemsSource.Count == 1);

            var video = cloud.VideoItemsSource[0];
            Assert.Equal(("TAI-01", "Channel 1"), (video.VehicleName, video.ChannelName));
            cloud.DowloadVideoInListTappedCommand.Execute(video);
            // The download counts as done once a file path is set and the downloading flag is
            // cleared.
            await Until(() => cloud.DownloadedFile != null && !cloud.IsDownloading);

            // The first nine characters must be "YUV4MPEG2", the header that starts a .y4m file.
            // ProgressValue must have reached 100.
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
            // WifiName is set once the page has loaded the camera's Wi-Fi details, so it marks the
            // end of loading.
            await Until(() => export.WifiName != null);

            Assert.Equal(("TAI-01", "BRV-CAM-1001", "cam1001wifi", false), (export.Vehicle.PrivateCode, export.WifiName, export.WifiPassword, export.IsHotspotOn));
            // The hotspot starts off, and the command turns it on; the test waits for that through
            // IsHotspotOn.
            export.SetHostspotCommand.Execute(null);
            await Until(() => export.IsHotspotOn);
        }

        /// <summary>Opens the home menu's images: the company's camera vehicles' images of today, the first page shown.</summary>
        private static async Task<(Application App, ImageManagingViewModel Images)> OpenImagesAsync(bool keepSettings = false)
        {
            // keepSettings is passed on to sign-in, so favourites stored earlier survive the
            // second opening in the favourites test.
            var (app, _) = await VehicleOnlineTests.SignInAsync(keepSettings: keepSettings);
            await AppHost.OpenMenuItemAsync(app, "ImageManagingPage");
            // Waits for the page and its first images together. Busy is awaited separately because
            // the list can fill while IsBusy is still set.
            await Until(() => AppHost.Shown(app) is ImageManagingPage page && ((ImageManagingViewModel)page.BindingContext).ListGroup.Count > 0);
            var images = (ImageManagingViewModel)AppHost.Shown(app).BindingContext;
            await Until(() => !images.IsBusy);
            return (app, images);
        }

        [Fact]
        public async Task TheHomeMenusImagesShowTheCameraVehiclesInOneOrFourImageCardsTenAtATime()
        {
            var (app, images) = await OpenImagesAsync();
            var page = AppHost.Shown(app);
            var one = page.Descendants().OfType<Template1Image>().Single();
            var four = page.Descendants().OfType<Template4Image>().Single();

            // The first page holds ten images, all of one vehicle, each with an address filled in.
            Assert.Equal(Enumerable.Repeat("KHACH-02", 10), images.ListGroup.Select(x => x.PrivateCode));
            Assert.True(one.IsVisible && !four.IsVisible);
            Assert.All(images.ListGroup, x => Assert.False(string.IsNullOrEmpty(x.CurrentAddress)));
            images.LoadMoreItemsCommand.Execute(null);
            // Loading more adds six images for 16 in all and brings in the second vehicle. After
            // that the command can no longer run, so there is no further page.
            await Until(() => images.ListGroup.Count == 16);
            Assert.Equal(new[] { "KHACH-02", "TAI-01" }, images.ListGroup.Select(x => x.PrivateCode).Distinct());
            Assert.False(images.LoadMoreItemsCommand.CanExecute(null));

            // The page's single toolbar item switches from the one-image template to the
            // four-image one.
            page.ToolbarItems.Single().Command.Execute(null);
            Assert.True(four.IsVisible && !one.IsVisible);
            var icon = four.Descendants().OfType<StackLayout>()
                .First(x => x.GestureRecognizers.OfType<TapGestureRecognizer>().Any(t => (string)t.CommandParameter == "29C-123.45" && t.Command == images.TabCommandDetail));
            icon.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(icon);
            await Until(() => AppHost.Shown(app) is VehicleDetailCameraPage);
            Assert.Equal("TAI-01", ((VehicleDetailViewModel)AppHost.Shown(app).BindingContext).Vehicle.PrivateCode);
        }

        [Fact]
        public async Task AVehicleStarredInTheCardsStaysAFavouriteAndComesFirstWhenTheImagesOpenAgain()
        {
            var (app, images) = await OpenImagesAsync();
            var star = AppHost.Shown(app).Descendants().OfType<Template1Image>().Single().Descendants().OfType<StackLayout>()
                .First(x => x.GestureRecognizers.OfType<TapGestureRecognizer>().Any(t => t.Command != null && (string)t.CommandParameter == "29B-333.44" && t.Command == images.TabCommandFavorites));
            star.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(star);
            // Starring one plate marks every listed image as a favourite, since all first-page
            // images belong to that one vehicle.
            Assert.All(images.ListGroup, x => Assert.True(x.IsFavorites));
            Assert.Equal(Color.FromHex("#FFC107"), star.Children.OfType<BriviRel.Core.Controls.IconView>().Single().Foreground);
            // A second tap clears the favourite again.
            star.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(star);
            Assert.All(images.ListGroup, x => Assert.False(x.IsFavorites));

            // Stars TAI-01's plate through the command; reopening with the saved settings then
            // lists its images first.
            images.TabCommandFavorites.Execute("29C-123.45");
            (_, images) = await OpenImagesAsync(keepSettings: true);

            Assert.Equal(new[] { "TAI-01", "KHACH-02" }, images.ListGroup.Select(x => x.PrivateCode).Distinct());
            // TAI-01's four favourite images come first, then six of the other vehicle, filling
            // the first page of ten.
            Assert.Equal((4, 6), (images.ListGroup.Count(x => x.IsFavorites), images.ListGroup.Count(x => !x.IsFavorites)));
        }

        [Fact]
        public async Task TheVehiclesImagesOpenOneOnTheMapAndTheEditorSavesAnEditedCopy()
        {
            var (app, _, page, list) = await VehicleListTests.OpenListAsync();
            await VehicleListTests.TapVehicleAsync(page, list, "TAI-01");
            await VehicleListTests.CloseVehiclePopupAsync("MenuPageItem", MenuKeyType.Images);
            await Until(() => AppHost.Shown(app) is ImageManagingPage);
            var images = (ImageManagingViewModel)AppHost.Shown(app).BindingContext;
            await Until(() => images.ListGroup.Count == 4);

            // The vehicle's own four images alternate between channels 1 and 2, the first taken 20
            // minutes after midnight today.
            Assert.Equal(new[] { 1, 2, 1, 2 }, images.ListGroup.Select(x => x.Channel));
            Assert.Equal(DateTime.Today.AddMinutes(20), images.ListGroup[0].Time);
            // The second image, on channel 2, opens the detail page; its address arriving marks
            // that the detail has loaded.
            images.TapCommandListGroup.Execute(new ItemTappedEventArgs(images.ListGroup[1]));
            await Until(() => AppHost.Shown(app) is ImageDetailPage);
            var detail = (CameraDetailViewModel)AppHost.Shown(app).BindingContext;
            await Until(() => detail.ImageCamera.CurrentAddress != null);

            Assert.Equal(("Channel 2", "2/2", 21.0285), (detail.ImageCamera.ChannelName, detail.PositionString, detail.Pins.Single().Position.Latitude));
            detail.TabImageCommand.Execute(null);
            await Until(() => AppHost.Shown(app) is ImageEditorPage);
            var editor = (ImageEditorViewModel)AppHost.Shown(app).BindingContext;
            // The editor control is saved directly by its name. The saved copy must match the
            // downloaded image byte for byte while being a separate file.
            AppHost.Shown(app).FindByName<Syncfusion.SfImageEditor.XForms.SfImageEditor>("ImgEditor").Save();

            Assert.Equal(File.ReadAllBytes(detail.DownloadedFile), File.ReadAllBytes(editor.SavedFile));
            Assert.NotEqual(detail.DownloadedFile, editor.SavedFile);
        }
    }
}
