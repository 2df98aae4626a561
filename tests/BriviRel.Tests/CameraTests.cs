/*
 * Drives the app's camera screens end to end through their view models on the headless UI thread,
 * then checks the result both in those view models and against the server's camera routes. Each
 * test reaches its page through shared helpers from VehicleOnlineTests, VehicleListTests or
 * PlaybackTests. It then executes commands as the user's taps would and waits with Until while the
 * app's own work runs. The server's viewer list (ViewersAsync) shows which streams the app holds
 * open, so tests read it to prove streams started or stopped. Channel picks go through SfChip
 * selection-changing args, whose Cancel flag reports a refusal, and dialogs are answered ahead of
 * time through HeadlessPlatform.Answers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using BriviRel.Core;
using BriviRel.Core.Models;
using BriviRel.Core.ViewModels;
using BriviRel.Core.ViewModels.Camera;
using BriviRel.Core.ViewModels.Camera.PlaybackVideo;
using BriviRel.Core.Views;
using BriviRel.Entities;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;
using ChipArgs = Syncfusion.Buttons.XForms.SfChip.SelectionChangingEventArgs;

namespace BriviRel.Tests
{
    /// <summary>Area 7: the cameras' live view (MonitorVideoListPage, MonitorVideoAddPage, VehicleCameraLookup) against the stand-in server's camera routes.</summary>
    public class CameraTests
    {
        /// <summary>
        /// Every wait in this class allows 20 seconds. On timeout, AppHost.Until fails the test and
        /// names the page and the last dialogs shown, which is usually enough to see where the flow
        /// stopped.
        /// </summary>
        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 20000);

        /// <summary>Signs demo in, lets the app at the photos and the storage, and opens the home menu's cameras ("CameraManagingPage").</summary>
        private static async Task<(Application App, string Server, MonitorVideoListViewModel Live)> OpenLiveViewAsync()
        {
            var (app, server) = await VehicleOnlineTests.SignInAsync();
            // The photo and storage permissions are requested before the cameras open, so the
            // camera page finds them already asked for when it loads.
            await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.Photos>();
            await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageWrite>();
            await AppHost.OpenMenuItemAsync(app, "CameraManagingPage");
            // Opening a menu item navigates asynchronously. Waiting for the page type before
            // casting its BindingContext keeps the test from reading the previous page's view
            // model.
            await Until(() => AppHost.Shown(app) is MonitorVideoListPage);
            return (app, server, (MonitorVideoListViewModel)AppHost.Shown(app).BindingContext);
        }

        /// <summary>Opens the channel picker from the live view and waits for the camera vehicles' channels.</summary>
        private static async Task<MonitorVideoAddViewModel> OpenPickerAsync(Application app, MonitorVideoListViewModel live)
        {
            live.PushMonitorVideoAddPageCommand.Execute();
            MonitorVideoAddViewModel add = null;
            // A count of 2 means both camera vehicles' channel groups have loaded. The assignment
            // inside the lambda keeps the view model read on the UI thread, so the returned value
            // is the one the check passed on.
            await Until(() => (add = AppHost.Shown(app).BindingContext as MonitorVideoAddViewModel)?.ListVehicleChannel.Count == 2);
            return add;
        }

        /// <summary>
        /// Single throws if the vehicle code or the channel is missing or repeated, so an
        /// unexpected channel list fails the test at the pick rather than later.
        /// </summary>
        private static VehicleChannelResponse Channel(MonitorVideoAddViewModel add, string code, int channel) =>
            add.ListVehicleChannel.Single(x => x.PrivateCode == code).VehicleChannels.Single(x => x.Channel == channel);

        private static async Task<List<string>> ViewersAsync(string server, string plate)
        {
            using var client = new HttpClient();
            // Each viewer becomes "user:channel", for example "demo:1", and the results are sorted
            // so asserts don't depend on the server's order. The session is dropped, so two
            // sessions of one user on one channel give two equal entries.
            return (await client.GetFromJsonAsync<List<Viewer>>($"{server}api/camera/stream/viewers?vehiclePlate={plate}")).Select(x => $"{x.User}:{x.Channel}").OrderBy(x => x).ToList();
        }

        /// <summary>
        /// System.Net.Http.Json reads with web defaults, so the server's camel-case JSON fields
        /// bind to these properties.
        /// </summary>
        private record Viewer(string User, string Session, int Channel);

        [Fact]
        public async Task ChannelsPickedFromTheHomeMenusCamerasPlayLive()
        {
            var (app, server, live) = await OpenLiveViewAsync();
            // A freshly opened live view has no cells before any channel is picked.
            Assert.Empty(live.ItemsSource);

            var add = await OpenPickerAsync(app, live);
            add.SelectVehicleChannelCommand.Execute(new ChipArgs { AddedItem = Channel(add, "TAI-01", 1) });
            add.SelectVehicleChannelCommand.Execute(new ChipArgs { AddedItem = Channel(add, "KHACH-02", 2) });
            add.SaveVehicleChannelCommand.Execute();

            await Until(() => AppHost.Shown(app) is MonitorVideoListPage && live.ItemsSource.Count == 2);
            // SelectedVehicles joins the vehicle codes with ", ", and KHACH-02 comes first
            // although it was picked second.
            Assert.Equal("KHACH-02, TAI-01", live.SelectedVehicles);
            await Until(() => live.ItemsSource.All(x => x.IsPlaying));
            // Cells come out in plate order, 29B-333.44 before 29C-123.45. The viewer list for
            // 29C-123.45 then shows that exactly one stream, demo on channel 1, was opened for it.
            Assert.Equal(new[] { "29B-333.44:2", "29C-123.45:1" }, live.ItemsSource.Select(x => $"{x.VehiclePlate}:{x.Channel}"));
            Assert.Equal(new[] { "demo:1" }, await ViewersAsync(server, "29C-123.45"));
            Assert.True(live.SelectedItem.IsSelected);

            // KHACH-02 (1004), the selected channel's vehicle, reports a position: the hub brings it to the live view.
            var before = live.SelectedItem.CurrentTime;
            using var client = new HttpClient();
            (await client.PostAsJsonAsync($"{server}api/vehicleonline/position", new { VehicleId = 1004, Lat = 21.04, Lng = 105.84, Velocity = 30, State = 1 })).EnsureSuccessStatusCode();
            // before is captured ahead of the post, so any later time on the selected cell proves
            // the hub's position update reached the live view.
            await Until(() => live.SelectedItem.CurrentTime > before);
        }

        [Fact]
        public async Task AClosedChannelIsDroppedFromItsVehicleAloneSoThePickerShowsTheOtherVehiclesSameChannelTicked()
        {
            var (app, _, live) = await OpenLiveViewAsync();
            var add = await OpenPickerAsync(app, live);
            add.SelectVehicleChannelCommand.Execute(new ChipArgs { AddedItem = Channel(add, "TAI-01", 1) });
            add.SelectVehicleChannelCommand.Execute(new ChipArgs { AddedItem = Channel(add, "KHACH-02", 1) });
            add.SaveVehicleChannelCommand.Execute();
            await Until(() => AppHost.Shown(app) is MonitorVideoListPage && live.ItemsSource.Count == 2 && live.ItemsSource.All(x => x.IsPlaying));

            // The yes answer must be queued before the close command runs, because the
            // confirmation dialog takes its answer from the queue when it is shown.
            HeadlessPlatform.Answers.Enqueue(true);
            live.CloseCameraCommand.Execute();
            await Until(() => live.ItemsSource.Count == 1);
            // Both picks use channel 1, and only the 29B-333.44 cell goes, so the close removes
            // one vehicle's channel rather than every cell on that channel number.
            Assert.Equal("29C-123.45:1", $"{live.ItemsSource[0].VehiclePlate}:{live.ItemsSource[0].Channel}");

            add = await OpenPickerAsync(app, live);
            Assert.Equal(CameraChannelStatus.Online, Channel(add, "TAI-01", 1).ChannelStatus);
            // Reopening the picker re-reads the state: TAI-01's channel 1 stays ticked while
            // KHACH-02's does not.
            Assert.NotEqual(CameraChannelStatus.Online, Channel(add, "KHACH-02", 1).ChannelStatus);
        }

        [Fact]
        public async Task TheVehiclePopupsVideoPlaysTheChannelsItsPackageCovers()
        {
            var (app, server, page, list) = await VehicleListTests.OpenListAsync();
            await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.Photos>();
            await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageWrite>();

            await VehicleListTests.TapVehicleAsync(page, list, "TAI-01");
            // In the vehicle popup, the video item is chosen for TAI-01, and that opens the live
            // view with that vehicle's channels.
            await VehicleListTests.CloseVehiclePopupAsync("MenuPageItem", MenuKeyType.Video);
            await Until(() => AppHost.Shown(app) is MonitorVideoListPage);
            var live = (MonitorVideoListViewModel)AppHost.Shown(app).BindingContext;

            await Until(() => live.ItemsSource.Count == 3 && live.ItemsSource.All(x => x.IsPlaying));
            Assert.Equal(new[] { 1, 2, 3 }, live.ItemsSource.Select(x => x.Channel));
            // Three cells, on channels 1 to 3, each hold a stream for demo on plate 29C-123.45.
            // These are the channels TAI-01's package covers, since channel 4 is refused in the
            // limit test.
            Assert.Equal(new[] { "demo:1", "demo:2", "demo:3" }, await ViewersAsync(server, "29C-123.45"));
        }

        [Fact]
        public async Task ClosingTheLiveViewStopsItsStreamsSoTheDeviceReplaysARecording()
        {
            var (app, server, live) = await OpenLiveViewAsync();
            var add = await OpenPickerAsync(app, live);
            add.SelectVehicleChannelCommand.Execute(new ChipArgs { AddedItem = Channel(add, "TAI-01", 1) });
            add.SaveVehicleChannelCommand.Execute();
            await Until(() => AppHost.Shown(app) is MonitorVideoListPage && live.ItemsSource.Count == 1 && live.ItemsSource[0].IsPlaying);
            Assert.Equal(new[] { "demo:1" }, await ViewersAsync(server, "29C-123.45"));

            live.ClosePageCommand.Execute(null);
            await Until(() => AppHost.Shown(app) is not MonitorVideoListPage);
            // Streams stop after the page closes, not with it. The loop polls the viewer list up
            // to 50 times, 100 ms apart (about 5 seconds), before the final assert.
            for (var tries = 0; tries < 50 && (await ViewersAsync(server, "29C-123.45")).Any(); tries++)
            {
                await Task.Delay(100);
            }
            Assert.Empty(await ViewersAsync(server, "29C-123.45"));

            var (_, device) = await PlaybackTests.OpenDeviceRecordingsAsync(app);
            device.VideoItemTapCommand.Execute(new ItemTappedEventArgs(device.VideoItemsSource.Last()));
            // The replay reaching IsPlaying shows the device is no longer held by the live streams
            // that were closed above.
            await Until(() => AppHost.Shown(app) is VideoPlaybackMediaPage page && ((VideoPlaybackMediaViewModel)page.BindingContext).CameraPlayer?.IsPlaying == true);
        }

        [Fact]
        public async Task MoreThanEightChannelsADisconnectedOneOrOneOutOfThePackageAreRefused()
        {
            var (app, _, live) = await OpenLiveViewAsync();
            var add = await OpenPickerAsync(app, live);
            // These eight picks reach the limit the picker enforces.
            var picks = new[] { ("TAI-01", 1), ("TAI-01", 2), ("TAI-01", 3), ("KHACH-02", 1), ("KHACH-02", 2), ("KHACH-02", 3), ("KHACH-02", 4), ("KHACH-02", 5) };
            foreach (var (code, channel) in picks)
            {
                add.SelectVehicleChannelCommand.Execute(new ChipArgs { AddedItem = Channel(add, code, channel) });
            }

            var ninth = new ChipArgs { AddedItem = Channel(add, "KHACH-02", 6) };
            add.SelectVehicleChannelCommand.Execute(ninth);
            Assert.True(ninth.Cancel);
            // A refused pick is both cancelled and left Offline, so the chip and the model agree.
            Assert.Equal(CameraChannelStatus.Offline, Channel(add, "KHACH-02", 6).ChannelStatus);
            // HeadlessPlatform.Shown records the dialog texts shown; the check looks for the one
            // that states the limit of eight.
            Assert.Contains(HeadlessPlatform.Shown, x => x.Contains("tối đa là 8"));

            var disconnected = new ChipArgs { AddedItem = Channel(add, "KHACH-02", 8) };
            add.SelectVehicleChannelCommand.Execute(disconnected);
            // KHACH-02's channel 8 is refused without any dialog answer being queued.
            Assert.True(disconnected.Cancel);

            // Channel 4 of TAI-01 is not in its package: the user is offered the hotline instead.
            HeadlessPlatform.Answers.Enqueue(false);
            add.SelectVehicleChannelCommand.Execute(new ChipArgs { AddedItem = Channel(add, "TAI-01", 4) });
            // The wait ends once the dialog has taken the queued false, which declines the hotline
            // offer; the channel must stay Offline afterwards.
            await Until(() => HeadlessPlatform.Answers.Count == 0);
            Assert.Equal(CameraChannelStatus.Offline, Channel(add, "TAI-01", 4).ChannelStatus);

            // Turning one off makes room again.
            add.SelectVehicleChannelCommand.Execute(new ChipArgs { RemovedItem = Channel(add, "TAI-01", 1) });
            var again = new ChipArgs { AddedItem = Channel(add, "KHACH-02", 6) };
            add.SelectVehicleChannelCommand.Execute(again);
            // With TAI-01's channel 1 off, seven channels stay on, so the ninth pick now passes
            // and brings the count back to eight.
            Assert.False(again.Cancel);
            Assert.Equal(8, add.ListVehicleChannel.SelectMany(x => x.VehicleChannels).Count(x => x.ChannelStatus == CameraChannelStatus.Online));
        }

        [Fact]
        public async Task ChannelsTurnedOnStayPickedWhenASearchHidesThemAndAResetLeavesRoomForOthers()
        {
            var (app, _, live) = await OpenLiveViewAsync();
            var add = await OpenPickerAsync(app, live);
            foreach (var (code, channel) in new[] { ("TAI-01", 1), ("TAI-01", 2), ("TAI-01", 3), ("KHACH-02", 1), ("KHACH-02", 2), ("KHACH-02", 3), ("KHACH-02", 4), ("KHACH-02", 5) })
            {
                add.SelectVehicleChannelCommand.Execute(new ChipArgs { AddedItem = Channel(add, code, channel) });
            }
            // Reset turns off all eight picks; without it, the picks below would be refused by the
            // limit.
            add.ResetCommand.Execute();

            add.SelectVehicleChannelCommand.Execute(new ChipArgs { AddedItem = Channel(add, "TAI-01", 1) });
            // After this search only KHACH-02's group is listed. Channel(add, "TAI-01", …) would
            // throw from here on, so TAI-01 is picked before the search.
            add.SearchCommand.Execute(new TextChangedEventArgs(null, "khach"));
            await Until(() => add.ListVehicleChannel.Count == 1);
            add.SelectVehicleChannelCommand.Execute(new ChipArgs { AddedItem = Channel(add, "KHACH-02", 2) });
            add.SaveVehicleChannelCommand.Execute();

            await Until(() => AppHost.Shown(app) is MonitorVideoListPage && live.ItemsSource.Count == 2 && live.ItemsSource.All(x => x.IsPlaying));
            // TAI-01's channel 1, hidden by the search when saving, still plays next to KHACH-02's
            // channel 2.
            Assert.Equal(new[] { "29B-333.44:2", "29C-123.45:1" }, live.ItemsSource.Select(x => $"{x.VehiclePlate}:{x.Channel}"));
        }

        [Fact]
        public async Task AVehicleLookedUpFromTheLiveViewPlaysItsChannels()
        {
            var (app, _, live) = await OpenLiveViewAsync();

            live.SelectVehicleCameraCommand.Execute();
            VehicleCameraLookupViewModel lookUp = null;
            await Until(() => (lookUp = AppHost.Shown(app).BindingContext as VehicleCameraLookupViewModel) != null);
            // The lookup lists the camera vehicles sorted by code.
            Assert.Equal(new[] { "KHACH-02", "TAI-01" }, lookUp.ListVehicle.Select(x => x.PrivateCode));
            lookUp.SearchVehicleCommand.Execute(new TextChangedEventArgs(null, "tai"));
            // The "tai" search must leave exactly one vehicle, or Single throws.
            lookUp.TapListVehicleCommand.Execute(new ItemTappedEventArgs(lookUp.ListVehicle.Single()));

            // Tapping a vehicle in the lookup plays all three of TAI-01's package channels in the
            // live view.
            await Until(() => AppHost.Shown(app) is MonitorVideoListPage && live.ItemsSource.Count == 3 && live.ItemsSource.All(x => x.IsPlaying));
            Assert.Equal("TAI-01", live.SelectedVehicles);
        }

        [Fact]
        public async Task AReplayOfADeviceWatchedLiveNamesItsViewersWhoseStreamsAreStopped()
        {
            var (_, device) = await PlaybackTests.OpenDeviceRecordingsAsync();
            // The server is reached through the same variable the app reads for its API base.
            var server = Environment.GetEnvironmentVariable("BRIVIREL_API_URL");
            using var client = new HttpClient();
            (await client.PostAsJsonAsync($"{server}api/camera/stream/start", new { Channel = 1, Duration = 600, VehicleName = "29C-123.45", User = "office", SessionID = "phone-2" })).EnsureSuccessStatusCode();

            // The device refuses the replay while it streams live: the replay page names who watches.
            device.VideoItemTapCommand.Execute(new ItemTappedEventArgs(device.VideoItemsSource.Last()));
            await Until(() => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.LastOrDefault()?.BindingContext is StreamUserMessagePopupViewModel);
            var popup = (StreamUserMessagePopupViewModel)Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Last().BindingContext;
            // The popup names the vehicle by its code, TAI-01, although the stream was started by
            // plate.
            Assert.Contains("TAI-01", popup.Message);
            popup.ViewUserCommand.Execute();
            Assert.True(popup.IsShowUser);
            // ViewUserCommand reveals the watchers, here the single "office" user.
            Assert.Equal("office", popup.LstUser);

            popup.StopPlaybackCommand.Execute();
            await Until(() => !Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any());
            // Stopping from the popup ends the other user's stream as well, so the viewer list for
            // the plate is empty.
            Assert.Empty(await ViewersAsync(server, "29C-123.45"));
        }

        [Fact]
        public async Task AReplayRefusedWhileTheDeviceStreamedLivePlaysWhenReloadedOnceTheStreamsAreStopped()
        {
            var (_, device) = await PlaybackTests.OpenDeviceRecordingsAsync();
            var app = Application.Current;
            using var client = new HttpClient();
            (await client.PostAsJsonAsync($"{Environment.GetEnvironmentVariable("BRIVIREL_API_URL")}api/camera/stream/start", new { Channel = 1, Duration = 600, VehicleName = "29C-123.45", User = "office", SessionID = "phone-2" })).EnsureSuccessStatusCode();
            device.VideoItemTapCommand.Execute(new ItemTappedEventArgs(device.VideoItemsSource.Last()));
            await Until(() => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.LastOrDefault()?.BindingContext is StreamUserMessagePopupViewModel);
            ((StreamUserMessagePopupViewModel)Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Last().BindingContext).StopPlaybackCommand.Execute();
            await Until(() => !Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any());

            var media = (VideoPlaybackMediaViewModel)AppHost.Shown(app).BindingContext;
            // Once the popup closes, the player is left in error from the refused replay;
            // reloading it after the streams stopped makes it play.
            Assert.True(media.CameraPlayer.IsError);
            media.ReLoadCameraCommand.Execute(media.CameraPlayer);
            await Until(() => media.CameraPlayer.IsPlaying);
        }

        [Fact]
        public async Task TheReplayChartsCameraVehiclesArePickedAndComeTickedTheNextTime()
        {
            var page = await PlaybackTests.OpenPlaybackAsync();
            var app = Application.Current;
            var chart = (CameraChartTimeViewModel)page.CurrentPage.BindingContext;
            // Each call opens the multi-select afresh, so the second call shows what the chart
            // kept from the first confirm.
            async Task<VehicleCameraMultiSelectViewModel> PickAsync()
            {
                chart.SelectVehicleCameraCommand.Execute(null);
                await Until(() => AppHost.Shown(app).BindingContext is VehicleCameraMultiSelectViewModel);
                return (VehicleCameraMultiSelectViewModel)AppHost.Shown(app).BindingContext;
            }

            var pick = await PickAsync();
            Assert.Equal(new[] { "KHACH-02", "TAI-01" }, pick.ListVehicle.Select(x => x.PrivateCode));
            // The list is sorted by code, so index 0 is KHACH-02, whose plate 29B-333.44 the chart
            // shows after confirming.
            pick.TapListVehicleCommand.Execute(new ItemTappedEventArgs(pick.ListVehicle[0]));
            pick.ConfirmCommand.Execute(null);
            await Until(() => AppHost.Shown(app) == page && chart.SelectedVehiclePlates == "29B-333.44");

            pick = await PickAsync();
            // Only KHACH-02 comes back ticked, taken from the chart's earlier selection.
            Assert.Equal(new[] { "KHACH-02" }, pick.ListVehicle.Where(x => x.IsSelected).Select(x => x.PrivateCode));
        }

        /// <summary>Opens the home menu's camera vehicles ("ListCameraVehicle") and picks the vehicle in the camera lookup, as the page's vehicle box does.</summary>
        private static async Task<(Application App, ListCameraVehicleViewModel Images)> OpenCameraImagesAsync(string code)
        {
            var app = await PlaybackTests.OpenFromHomeMenuAsync("ListCameraVehicle");
            await Until(() => AppHost.Shown(app) is ListCameraVehicle);
            var images = (ListCameraVehicleViewModel)AppHost.Shown(app).BindingContext;
            // The Excel button stays disabled until a vehicle's images are listed.
            Assert.False(images.IsEnableButtonExcell);
            images.SelectVehicleImageCommand.Execute(null);
            VehicleCameraLookupViewModel lookUp = null;
            await Until(() => (lookUp = AppHost.Shown(app).BindingContext as VehicleCameraLookupViewModel) != null);
            lookUp.TapListVehicleCommand.Execute(new ItemTappedEventArgs(lookUp.ListVehicle.Single(x => x.PrivateCode == code)));
            // The wait also requires IsBusy to be false, so the assertions read the list after
            // loading has finished, not while it is in progress.
            await Until(() => AppHost.Shown(app) is ListCameraVehicle && images.ListCameraImage.Count > 0 && !images.IsBusy);
            return (app, images);
        }

        [Fact]
        public async Task TheHomeMenusCameraVehiclesListAPickedVehiclesImagesAndATappedOneOpensItsDetail()
        {
            var (app, images) = await OpenCameraImagesAsync("TAI-01");

            Assert.Equal(4, images.Total);
            // TAI-01's four images alternate between channels 1 and 2, and each one has its
            // address filled in.
            Assert.Equal(new[] { 1, 2, 1, 2 }, images.ListCameraImage.Select(x => x.Channel));
            Assert.All(images.ListCameraImage, x => Assert.False(string.IsNullOrEmpty(x.CurrentAddress)));
            // The tapped card is the StackLayout bound to the second image that carries a tap
            // recognizer. SendTapped fires that recognizer as a user's tap would.
            var card = AppHost.Shown(app).Descendants().OfType<StackLayout>().First(x => x.BindingContext == images.ListCameraImage[1] && x.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
            card.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(card);

            await Until(() => AppHost.Shown(app) is ImageDetailPage);
            var detail = (CameraDetailViewModel)AppHost.Shown(app).BindingContext;
            // The second image, on channel 2, opens a detail reading "Channel 2" with position
            // "2/2".
            Assert.Equal(("Channel 2", "2/2"), (detail.ImageCamera.ChannelName, detail.PositionString));
        }

        [Fact]
        public async Task ImagesAreSearchedBetweenTheTimesAndListedAPageAtATime()
        {
            var (_, images) = await OpenCameraImagesAsync("KHACH-02");
            // KHACH-02 has 12 images, but the first load lists only 10 of them.
            Assert.Equal((12, 10), (images.Total, images.ListCameraImage.Count));

            images.LoadMoreItemsCommand.Execute(null);
            await Until(() => images.ListCameraImage.Count == 12);
            // After the second page, all 12 are listed and loading more is disabled.
            Assert.False(images.LoadMoreItemsCommand.CanExecute(null));

            images.TimeFrom = new TimeSpan(0, 10, 0);
            images.TimeEnd = new TimeSpan(0, 20, 0);
            images.SearchCameraCommand.Execute(null);
            await Until(() => images.Total == 4 && images.ListCameraImage.Count == 4);
            // Searching between 00:10 and 00:20 today leaves 4 images, each one taken at 00:15
            // today.
            Assert.All(images.ListCameraImage, x => Assert.Equal(DateTime.Today.AddMinutes(15), x.Time));
        }
    }
}
