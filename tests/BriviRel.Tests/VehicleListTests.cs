/*
 * Drives the vehicle list tab of a headless app instance from end to end. Each test signs in
 * against a local API server through OpenListAsync and then acts as a user would: it taps rows in
 * the two Syncfusion list views, runs view-model commands, queues action-sheet answers on
 * HeadlessPlatform, posts positions to the server or publishes the reload event. Searches, hub
 * changes and sorting settle after the triggering call returns, so results are awaited by polling.
 * OpenListAsync, TapVehicleAsync and CloseVehiclePopupAsync are internal so that the popup tests
 * reuse the same path from sign-in to an open vehicle sheet.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using BriviRel.Core;
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Entities.ModelViews;
using BriviRel.Service;
using Prism;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace BriviRel.Tests
{
    /// <summary>Area 2: the vehicle list tab of the main page (ListVehiclePage, GroupListVehicleView, GroupListVehicleViewModel).</summary>
    public class VehicleListTests
    {
        /// <summary>
        /// Every wait in this class polls through AppHost.Until with a 10000 ms limit, so a
        /// condition that never holds fails the test after ten seconds instead of hanging it.
        /// </summary>
        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 10000);

        /// <summary>Signs in as demo and waits until the list tab shows the company's vehicles.</summary>
        internal static async Task<(Application App, string Server, ListVehiclePage Page, GroupListVehicleViewModel List)> OpenListAsync(Action<IContainerRegistry> register = null)
        {
            // register is handed to sign-in so a caller can change container registrations; the
            // default null keeps the app's own.
            var (app, server) = await VehicleOnlineTests.SignInAsync(register: register);
            // Right after sign-in the main page's current tab must be the list page; IsType fails
            // the test otherwise and returns the typed page.
            var page = Assert.IsType<ListVehiclePage>(((MainPage)app.MainPage).CurrentPage);
            var list = Assert.IsType<GroupListVehicleViewModel>(page.BindingContext);
            // Waiting on the row count, the first chip's count and IsBusy together means later
            // assertions see the finished first load of the five vehicles, not a partial one.
            await Until(() => list.ListVehicle.Count == 5 && list.ListVehilceStatus?.First().CountCar == 5 && !list.IsBusy);
            return (app, server, page, list);
        }

        /// <summary>
        /// Keeps the list's displayed order, so assertions that don't sort also check the order.
        /// </summary>
        private static string[] Codes(GroupListVehicleViewModel list) => list.ListVehicle.Select(x => x.PrivateCode).ToArray();

        /// <summary>Taps the row of the item in the list view, as the user does.</summary>
        private static void Tap(SfListView view, object item)
        {
            // The row is the ContentView whose content is bound to the item and which carries a
            // tap recognizer; First throws when no such view exists among the list's descendants.
            var row = view.Descendants().OfType<ContentView>().First(x => x.Content?.BindingContext == item && x.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
            // SendTapped fires the recognizer as a finger tap would, so whatever the row template
            // wires to the tap runs.
            row.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(row);
        }

        /// <summary>The list of vehicles (grouped) or of the status chips.</summary>
        private static SfListView ListView(Page page, bool vehicles) => page.Descendants().OfType<SfListView>().Single(x => (x.GroupHeaderTemplate != null) == vehicles);

        /// <summary>Taps the vehicle in the list: the vehicle's popup opens with it.</summary>
        internal static async Task<VehicleOnlineViewModel> TapVehicleAsync(ListVehiclePage page, GroupListVehicleViewModel list, string code)
        {
            // Single throws unless exactly one vehicle in the list has this code.
            var vehicle = list.ListVehicle.Single(x => x.PrivateCode == code);
            // ListView(page, true) picks the grouped vehicle list, told apart from the chip list
            // by having a GroupHeaderTemplate; Single fails if the page ever holds a different
            // number of either.
            Tap(ListView(page, true), vehicle);
            // The tap is done once a DetailVehiclePopup is on top of the popup stack; the returned
            // object is the list's own row, so later checks see changes made to it.
            await Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is DetailVehiclePopup);
            return vehicle;
        }

        /// <summary>The popup closes with its answer, which goes to the list as the popup's navigation does.</summary>
        internal static Task CloseVehiclePopupAsync(string key, object value)
        {
            // Navigating back with a single parameter hands the popup's answer to the list's
            // navigation handling; the tests below use the keys FavoriteVehicle and MenuPageItem.
            return PrismApplicationBase.Current.Container.Resolve<INavigationService>().GoBackAsync(new NavigationParameters { { key, value } });
        }

        // The jobs, from the program's start.

        [Fact]
        public async Task TheFirstTabListsTheCompanysVehiclesByGroup()
        {
            var (_, _, page, list) = await OpenListAsync();

            // The codes are compared in displayed order, so this also fixes the order the list has
            // on first load.
            Assert.Equal(new[] { "TAI-02", "CON-01", "KHACH-01", "KHACH-02", "TAI-01" }, Codes(list));
            // The first row's group name joins two groups while KHACH-01's names one, so a vehicle
            // in several groups carries one combined name.
            Assert.Equal("(1),(2) Xe tải, Xe khách", list.ListVehicle[0].VehicleGroupName);
            Assert.Equal("(2) Xe khách", list.ListVehicle.Single(x => x.PrivateCode == "KHACH-01").VehicleGroupName);
            // The test expects CON-01's row to be drawn with VehicleStopServiceView inside the
            // vehicle list.
            Assert.Contains(ListView(page, true).Descendants().OfType<VehicleStopServiceView>(), x => ((VehicleOnlineViewModel)x.BindingContext).PrivateCode == "CON-01");
        }

        [Fact]
        public async Task StatusChipsCountTheVehiclesAndATapFiltersThem()
        {
            var (_, _, page, list) = await OpenListAsync();

            // There are six chips and the first counts all five vehicles; the other five counts
            // (2+2+0+0+1) also add up to 5.
            Assert.Equal(new[] { 5, 2, 2, 0, 0, 1 }, list.ListVehilceStatus.Select(x => x.CountCar));
            // The chip is tapped in its own list view, so this goes through the chip template's
            // tap wiring rather than a command call.
            Tap(ListView(page, false), list.ListVehilceStatus.Single(x => x.ID == (int)VehicleStatusGroup.Moving));

            Assert.Equal(VehicleStatusGroup.Moving, list.VehicleStatusSelected);
            // Only which two vehicles remain is checked; OrderBy removes the list's order from the
            // comparison.
            Assert.Equal(new[] { "KHACH-02", "TAI-01" }, Codes(list).OrderBy(x => x));
        }

        [Fact]
        public async Task SearchFindsVehiclesByPlateOrCode()
        {
            var (_, _, _, list) = await OpenListAsync();

            // The command takes TextChangedEventArgs as the entry's TextChanged event would give
            // them; only the new text "29b" is used here.
            list.SearchVehicleCommand.Execute(new TextChangedEventArgs(null, "29b"));

            // The search result arrives after Execute returns (a later test shows that only the
            // last of quick keystrokes filters), hence the wait on the count.
            await Until(() => list.ListVehicle.Count == 2);
            Assert.Equal(new[] { "KHACH-01", "KHACH-02" }, Codes(list).OrderBy(x => x));
        }

        [Fact]
        public async Task SortIsChosenFromTheActionSheet()
        {
            var (_, _, _, list) = await OpenListAsync();

            // The headless action sheet takes its answer from this queue, so the answer must be
            // queued before the command shows the sheet.
            HeadlessPlatform.Answers.Enqueue(MobileResource.ListVehicle_Label_ByVehiclePlate);
            list.ChangeSortCommand.Execute(null);

            // A first pick of the plate choice sets SortOrder to 1; the toggling test further down
            // traces every choice.
            await Until(() => Settings.SortOrder == 1);
            // The vehicle without signal first, then by code downwards.
            Assert.Equal(new[] { "KHACH-01", "TAI-02", "TAI-01", "KHACH-02", "CON-01" }, Codes(list));
        }

        [Fact]
        public async Task AVehicleMadeFavouriteInItsPopupComesFirst()
        {
            var (_, _, page, list) = await OpenListAsync();

            // The real popup is opened by a tap and then closed with FavoriteVehicle set to true,
            // as its favourite action answers.
            var vehicle = await TapVehicleAsync(page, list, "TAI-01");
            await CloseVehiclePopupAsync("FavoriteVehicle", true);

            // The favourite rises to the first row; the wait covers the re-sort that follows the
            // navigation back.
            await Until(() => list.ListVehicle[0].PrivateCode == "TAI-01");
            Assert.True(list.ListVehicle[0].IsFavorite);
            // The mark is also recorded by plate in FavoritesVehicleHelper, not only on the row.
            Assert.True(FavoritesVehicleHelper.IsFavoritesVehicleOnline(vehicle.VehiclePlate));
        }

        [Fact]
        public async Task TheHubsChangeUpdatesTheRow()
        {
            var (_, server, _, list) = await OpenListAsync();
            // The row object is kept, so the checks below prove the hub's change updates this
            // instance in place.
            var row = list.ListVehicle.Single(x => x.VehicleId == 1002);

            // The test API server's position endpoint pushes the report through the hub to the
            // signed-in app.
            using var client = new HttpClient();
            (await client.PostAsJsonAsync($"{server}api/vehicleonline/position", new { VehicleId = 1002, Lat = 21.04, Lng = 105.84, Velocity = 95, State = 1 })).EnsureSuccessStatusCode();

            // The wait covers the hub's round trip; at velocity 95 the expected marker is the
            // overspeed icon.
            await Until(() => row.Velocity == 95);
            Assert.Equal(21.04, row.Lat);
            Assert.Equal("ic_marker_1_overspeed.png", row.IconImage);
        }

        [Fact]
        public async Task AReloadOfTheVehiclesRebuildsTheList()
        {
            var (_, _, _, list) = await OpenListAsync();

            // Vehicle 1001 (TAI-01) is removed from the shared static list before the reload
            // event; the assertions follow with no wait, so the list is rebuilt during Publish.
            StaticSettings.ListVehicleOnline.RemoveAll(x => x.VehicleId == 1001);
            PrismApplicationBase.Current.Container.Resolve<IEventAggregator>().GetEvent<OnReloadVehicleOnline>().Publish(true);

            Assert.DoesNotContain("TAI-01", Codes(list));
            // The first chip's count falls from 5 to 4 along with the list.
            Assert.Equal(4, list.ListVehilceStatus.First().CountCar);
        }

        [Fact]
        public async Task AMovedVehicleGetsItsAddressOnTheTimer()
        {
            // TimeCallAddress is static and shared, so it is lowered to 200 ms to make the address
            // timer fire within the wait, and the finally block puts back 30000 for the other
            // tests.
            MobileSettingHelper.TimeCallAddress = 200;
            try
            {
                var (_, server, _, list) = await OpenListAsync();
                var row = list.ListVehicle.Single(x => x.VehicleId == 1001);

                using var client = new HttpClient();
                (await client.PostAsJsonAsync($"{server}api/vehicleonline/position", new { VehicleId = 1001, Lat = 21.0245, Lng = 105.8412, Velocity = 40, State = 1 })).EnsureSuccessStatusCode();

                // The expected address is fetched from the same IGeocodeService the app resolves,
                // for the reported coordinates.
                var address = await PrismApplicationBase.Current.Container.Resolve<IGeocodeService>().GetAddressByLatLng(101, "21.0245", "105.8412");
                // CurrentAddress starts as null on this row, so any value means the timer has run
                // for the moved vehicle.
                await Until(() => row.CurrentAddress != null);
                Assert.Equal(address, row.CurrentAddress);
            }
            finally
            {
                MobileSettingHelper.TimeCallAddress = 30000;
            }
        }

        [Fact]
        public async Task EachEntryOfTheVehiclesPopupMenuReachesItsPage()
        {
            var (app, _, page, list) = await OpenListAsync();
            // Each choice reopens TAI-01's popup, because closing it with a MenuPageItem answer
            // takes it off the stack.
            var main = (MainPage)app.MainPage;
            async Task Choose(MenuKeyType entry)
            {
                await TapVehicleAsync(page, list, "TAI-01");
                await CloseVehiclePopupAsync("MenuPageItem", entry);
            }

            await Choose(MenuKeyType.Route);
            // The route entry selects the route tab with TAI-01 (vehicle 1001) as its vehicle.
            await Until(() => main.CurrentPage is RoutePage route && ((RouteViewModel)route.BindingContext).Vehicle?.VehicleId == 1001);
            // The list tab is made current again so the next choice can tap the row.
            main.CurrentPage = page;
            await Choose(MenuKeyType.Online);
            await Until(() => main.CurrentPage is OnlinePageNoCluster);
            main.CurrentPage = page;
            // TAI-01 has a camera: its detail is the camera's; the camera pages open once the user has let the app at the photos and the storage,
            // through the grant buttons of the popups that the first camera page asks.
            foreach (var (entry, shown) in new (MenuKeyType, Type)[] { (MenuKeyType.VehicleDetail, typeof(VehicleDetailCameraPage)), (MenuKeyType.Images, typeof(ImageManagingPage)), (MenuKeyType.Video, typeof(MonitorVideoListPage)), (MenuKeyType.VideoPlayback, typeof(PlaybackVideoPage)), (MenuKeyType.HelpCustomer, typeof(SupportIssuePage)) })
            {
                await Choose(entry);
                if (entry == MenuKeyType.Video)
                {
                    // Both grant popups are answered in this order for the Video entry before its
                    // page can show.
                    await GrantAsync<Core.Views.Permissions.PhotoPermission>();
                    await GrantAsync<Core.Views.Permissions.StoragePermission>();
                }
                // AppHost.Shown gives the page on top; its exact type is compared with the one
                // expected for the entry.
                await Until(() => AppHost.Shown(app).GetType() == shown);
                // Popping the modal page without animation brings the main page back for the next
                // entry.
                await app.MainPage.Navigation.PopModalAsync(false);
            }
        }

        /// <summary>Taps the grant button of the permission's popup once it shows; the popup closes.</summary>
        private static async Task GrantAsync<TPopup>() where TPopup : PopupPage
        {
            // The popup type is only checked once it is on top of the stack.
            await Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is TPopup);
            var popup = PopupNavigation.Instance.PopupStack.Last();
            // The grant button is the one view in the popup whose tap recognizer has a
            // CommandParameter; Single fails if there are none or several.
            var grant = popup.Descendants().OfType<View>().Single(x => x.GestureRecognizers.OfType<TapGestureRecognizer>().Any(t => t.CommandParameter != null));
            grant.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(grant);
            // The popup is awaited off the stack so the next grant or page check doesn't see it.
            await Until(() => !PopupNavigation.Instance.PopupStack.Contains(popup));
        }

        // The rules the jobs rest on.

        [Fact]
        public async Task SearchKeepsTheChosenStatusAndAChipTapClearsTheSearch()
        {
            var (_, _, page, list) = await OpenListAsync();

            Tap(ListView(page, false), list.ListVehilceStatus.Single(x => x.ID == (int)VehicleStatusGroup.LostGSM));
            // The LostGSM chip leaves KHACH-01 alone.
            Assert.Equal(new[] { "KHACH-01" }, Codes(list));

            // Searching "TAI" inside the LostGSM filter finds nothing, which shows the search
            // keeps the chosen status.
            list.SearchVehicleCommand.Execute(new TextChangedEventArgs(null, "TAI"));
            await Until(() => list.ListVehicle.Count == 0);

            // SearchedText is set directly so the All chip has a search text to clear.
            list.SearchedText = "TAI";
            Tap(ListView(page, false), list.ListVehilceStatus.Single(x => x.ID == (int)VehicleStatusGroup.All));
            Assert.Null(list.SearchedText);
            // With the search cleared and the All chip chosen, all five vehicles are back.
            Assert.Equal(5, list.ListVehicle.Count);
        }

        [Fact]
        public async Task SearchIgnoresCaseAndAnEmptyTextBringsBackTheSortedList()
        {
            var (_, _, _, list) = await OpenListAsync();

            // Lower-case "con" still finds CON-01, so matching ignores case.
            list.SearchVehicleCommand.Execute(new TextChangedEventArgs(null, "con"));
            await Until(() => list.ListVehicle.Count == 1);
            Assert.Equal("CON-01", list.ListVehicle[0].PrivateCode);

            // Only the last of quick keystrokes filters.
            list.SearchVehicleCommand.Execute(new TextChangedEventArgs(null, "k"));
            // A lone space follows "k" at once; the test expects the full list, so the "k" never
            // filters and a blank text counts as empty.
            list.SearchVehicleCommand.Execute(new TextChangedEventArgs(null, " "));
            // Compared in order: the full list comes back in this sorted order.
            await Until(() => Codes(list).SequenceEqual(new[] { "KHACH-01", "CON-01", "KHACH-02", "TAI-01", "TAI-02" }));
        }

        [Fact]
        public async Task EachSortChoiceTogglesBetweenItsTwoOrdersAndCancelKeepsTheOrder()
        {
            var (_, _, _, list) = await OpenListAsync();
            // Each choice picked twice toggles between its two orders: plate gives 1 then 0, time
            // 3 then 2, default 5 then 4. Cancel leaves 4, and time after that gives 3 again.
            var steps = new (string Answer, int Order)[]
            {
                (MobileResource.ListVehicle_Label_ByVehiclePlate, 1), (MobileResource.ListVehicle_Label_ByVehiclePlate, 0),
                (MobileResource.ListVehicle_Label_ByTime, 3), (MobileResource.ListVehicle_Label_ByTime, 2),
                (MobileResource.ListVehicle_Label_Default, 5), (MobileResource.ListVehicle_Label_Default, 4),
                (MobileResource.Common_Button_Cancel, 4), (MobileResource.ListVehicle_Label_ByTime, 3)
            };

            foreach (var (answer, order) in steps)
            {
                // Counting what the headless platform has shown lets each step wait until its
                // sheet has been shown, even for Cancel, where SortOrder does not change.
                var shown = HeadlessPlatform.Shown.Count;
                HeadlessPlatform.Answers.Enqueue(answer);
                list.ChangeSortCommand.Execute(null);
                await Until(() => HeadlessPlatform.Shown.Count > shown);
                Assert.Equal(order, Settings.SortOrder);
            }
            // By time, latest first: the vehicle without signal first, then the one heard from last.
            Assert.Equal("KHACH-01", list.ListVehicle[0].PrivateCode);
            // Skip(1) zipped with Skip(2) pairs each row from the second on with the next one, so
            // VehicleTime never rises after the first row.
            Assert.True(list.ListVehicle.Skip(1).Zip(list.ListVehicle.Skip(2), (a, b) => a.VehicleTime >= b.VehicleTime).All(x => x));
        }

        [Fact]
        public async Task AGroupFilterKeepsTheVehiclesOfAnyChosenGroupAndCountsThem()
        {
            var (_, _, _, list) = await OpenListAsync();

            // OnNavigatedTo is called with a VehicleGroups answer, as a group choice brings back;
            // group 11 holds TAI-01 and TAI-02.
            list.OnNavigatedTo(new NavigationParameters { { "VehicleGroups", new[] { 11 } } });
            await Until(() => list.ListVehicle.Count == 2);
            Assert.Equal(new[] { "TAI-01", "TAI-02" }, Codes(list).OrderBy(x => x));
            // The group filter resets the status to All, and the chip counts are worked out over
            // the two kept vehicles only.
            Assert.Equal(VehicleStatusGroup.All, list.VehicleStatusSelected);
            Assert.Equal(new[] { 2, 1, 1, 0, 0, 0 }, list.ListVehilceStatus.Select(x => x.CountCar));

            // An empty group array brings back all five vehicles.
            list.OnNavigatedTo(new NavigationParameters { { "VehicleGroups", new int[0] } });
            await Until(() => list.ListVehicle.Count == 5);
        }

        [Fact]
        public async Task AfterAReloadTheSearchKeepsTheChosenGroups()
        {
            var (_, _, _, list) = await OpenListAsync();

            list.OnNavigatedTo(new NavigationParameters { { "VehicleGroups", new[] { 11 } } });
            await Until(() => list.ListVehicle.Count == 2);
            PrismApplicationBase.Current.Container.Resolve<IEventAggregator>().GetEvent<OnReloadVehicleOnline>().Publish(true);
            // The count is still 2 after the reload, so the group filter survives the rebuild.
            await Until(() => list.ListVehicle.Count == 2);

            // "29" is in every plate of the company; only the trucks of group 11 may show.
            var shown = list.ListVehicle;
            // The wait below relies on the search assigning a new collection, compared by
            // reference with the captured one.
            list.SearchVehicleCommand.Execute(new TextChangedEventArgs(null, "29"));
            await Until(() => list.ListVehicle != shown);
            Assert.Equal(new[] { "TAI-01", "TAI-02" }, Codes(list).OrderBy(x => x));
        }
    }
}
