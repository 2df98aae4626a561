/*
 * Covers the sheet that opens when a vehicle is tapped in the list tab, and the route tab.
 * OpenSheetAsync reuses the list tests' sign-in and tap, then waits until the sheet's report menu
 * has loaded, because the sheet's entries and menus fill in after it shows. Tests act through the
 * sheet's rendered entry row or its commands and then watch the popup stack and the main page,
 * since each action closes the sheet and the list carries out the answer. The route tests select
 * the route tab with a VehicleOnline parameter and read the polyline drawn on its map.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using ApiServer;
using BriviRel.Core;
using BriviRel.Core.Helpers;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using BriviRel.Entities;
using BriviRel.Entities.ModelViews;
using BriviRel.Service.Utilities;
using Prism;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Navigation.TabbedPages;
using Rg.Plugins.Popup.Services;
using Sharpnado.Presentation.Forms.RenderedViews;
using Xamarin.Forms;
using Position = Xamarin.Forms.GoogleMaps.Position;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace BriviRel.Tests
{
    /// <summary>Area 2: the sheet of a vehicle tapped in the list (DetailVehiclePopup) and the route tab.</summary>
    public class VehiclePopupTests
    {
        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 10000);

        /// <summary>Signs in and opens the vehicle's sheet by tapping it in the list tab, as the user does.</summary>
        private static async Task<(Application App, GroupListVehicleViewModel List, DetailVehiclePopup Popup, VehicleInfoViewModel Sheet)> OpenSheetAsync(string code)
        {
            // Sign-in and the tap follow the list tests' own path, so the sheet is opened as a
            // user opens it.
            var (app, _, page, list) = await VehicleListTests.OpenListAsync();
            var (popup, sheet) = await TapAsync(page, list, code);
            return (app, list, popup, sheet);
        }

        private static async Task<(DetailVehiclePopup Popup, VehicleInfoViewModel Sheet)> TapAsync(ListVehiclePage page, GroupListVehicleViewModel list, string code)
        {
            await VehicleListTests.TapVehicleAsync(page, list, code);
            // TapVehicleAsync has already waited for this popup type to be on top, so the cast
            // holds.
            var popup = (DetailVehiclePopup)PopupNavigation.Instance.PopupStack.Last();
            var sheet = Assert.IsType<VehicleInfoViewModel>(popup.BindingContext);
            // The report menu loads after the popup shows; waiting for it keeps later menu checks
            // from seeing empty lists.
            await Until(() => sheet.AllListReport.Any());
            return (popup, sheet);
        }

        /// <summary>Taps the entry in the sheet's row of the vehicle's entries, as the user's finger does.</summary>
        private static void Tap(DetailVehiclePopup popup, string name)
        {
            // The entry row is the HorizontalListView whose items include one with this culture
            // name; Single fails if no row or several rows match.
            var row = popup.Descendants().OfType<HorizontalListView>().Single(x => x.ItemsSource is System.Collections.IEnumerable items && items.OfType<HomeMenuItemViewModel>().Any(i => i.NameByCulture == name));
            // The cells are the children of the row's Grid, each bound to one menu item.
            var cell = ((Grid)row.Content).Children.Single(x => ((HomeMenuItemViewModel)x.BindingContext).NameByCulture == name);
            cell.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(cell);
        }

        [Fact]
        public async Task TheSheetShowsTheVehicleItsEntriesAndTheUsersMenu()
        {
            var (_, _, popup, sheet) = await OpenSheetAsync("TAI-01");

            Assert.Equal("TAI-01", sheet.VehicleName);
            var shown = popup.Descendants().OfType<Label>().Select(x => x.Text).ToList();
            Assert.Contains("TAI-01", shown);
            // Assert.Subset checks that every entry name appears among the sheet's label texts.
            Assert.Subset(shown.ToHashSet(), new[] { "Route", "Vehicle detail", "Images", "Video", "Video playback", "Support" }.ToHashSet());
            // The user's favourite menu includes the online map.
            Assert.Contains(sheet.FavouriteMenuItems.SelectMany(x => x.FeaturesItem), x => x.MenuKey == "OnlinePage");
        }

        [Fact]
        public async Task AVehicleEntryClosesTheSheetAndTheListOpensItsPage()
        {
            var (app, _, popup, _) = await OpenSheetAsync("TAI-01");

            Tap(popup, "Route");

            // The Route entry closes the sheet, and the route tab then shows vehicle 1001.
            await Until(() => PopupNavigation.Instance.PopupStack.Count == 0 && ((MainPage)app.MainPage).CurrentPage is RoutePage route && ((RouteViewModel)route.BindingContext).Vehicle?.VehicleId == 1001);
        }

        [Fact]
        public async Task TheStarMarksTheVehicleAFavouriteInTheList()
        {
            var (_, list, _, sheet) = await OpenSheetAsync("TAI-02");

            // The star closes the sheet with its answer, and the list marks TAI-02.
            sheet.FavoritesCommand.Execute(null);

            await Until(() => PopupNavigation.Instance.PopupStack.Count == 0 && list.ListVehicle.Single(x => x.PrivateCode == "TAI-02").IsFavorite);
        }

        [Fact]
        public async Task AnItemOfTheUsersMenuClosesTheSheetAndTheListOpensItsPage()
        {
            var (app, _, _, sheet) = await OpenSheetAsync("TAI-01");

            // A report item from the user's menu, passed to NavigativeCommand, closes the sheet
            // and opens that report page.
            sheet.NavigativeCommand.Execute(sheet.AllListReport.First().FeaturesItem.First(x => x.MenuKey == "ActivityDetailsReportPage"));

            await Until(() => PopupNavigation.Instance.PopupStack.Count == 0 && AppHost.Shown(app) is ActivityDetailsReportPage);
        }

        [Fact]
        public async Task CustomClosesTheSheetAndOpensTheUsersFavourites()
        {
            var (app, _, _, sheet) = await OpenSheetAsync("TAI-01");

            sheet.NavigateToFavoriteCommand.Execute(null);

            // The popup stack is checked after the page shows, so the sheet must already be gone
            // by then.
            await Until(() => AppHost.Shown(app) is FavoritesConfigurationsPage);
            Assert.Empty(PopupNavigation.Instance.PopupStack);
        }

        [Fact]
        public async Task TheRouteTabShowsTheRouteOfTheChosenVehicle()
        {
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            var main = (MainPage)app.MainPage;

            // As GroupListVehicleViewModel.GoRoutePage does for the vehicle chosen in the list.
            await PrismApplicationBase.Current.Container.Resolve<INavigationService>().SelectTabAsync("RoutePage",
                new NavigationParameters { { "VehicleOnline", StaticSettings.ListVehicleOnline.Single(x => x.VehicleId == 1001) } });

            // SelectTabAsync makes the route tab current, so no wait is needed for the tab itself.
            var page = Assert.IsType<RoutePage>(main.CurrentPage);
            var map = page.Descendants().OfType<Core.Map>().Single();
            // The route for 1001 is a single five-point polyline; its ends are checked against the
            // expected first and last positions.
            await Until(() => map.Polylines.Count == 1);
            var route = map.Polylines.Single().Positions;
            Assert.Equal(5, route.Count);
            Assert.Equal(new Position(21.0245, 105.8412), route.First());
            Assert.Equal(new Position(21.0285, 105.8542), route.Last());
            Assert.Contains("TAI-01", page.Descendants().OfType<Label>().Select(x => x.Text));
        }

        // Rules of the sheet.

        [Fact]
        public async Task ClosingTheSheetBringsNothingBackAndTheStarOfAFavouriteTakesItsMarkOff()
        {
            var (app, list, popup, sheet) = await OpenSheetAsync("TAI-01");
            var page = (ListVehiclePage)((MainPage)app.MainPage).CurrentPage;
            // A background click closes the sheet with no answer: the same tab stays current, no
            // page is pushed and TAI-01 stays unmarked.
            popup.SendBackgroundClick();
            await Until(() => PopupNavigation.Instance.PopupStack.Count == 0);
            Assert.Same(page, ((MainPage)app.MainPage).CurrentPage);
            Assert.IsType<MainPage>(AppHost.Shown(app));
            var vehicle = list.ListVehicle.Single(x => x.PrivateCode == "TAI-01");
            Assert.False(vehicle.IsFavorite);

            (_, sheet) = await TapAsync(page, list, "TAI-01");
            // The star on an unmarked vehicle marks it.
            sheet.FavoritesCommand.Execute(null);
            await Until(() => PopupNavigation.Instance.PopupStack.Count == 0 && vehicle.IsFavorite);
            var (_, favourite) = await TapAsync(page, list, "TAI-01");
            // Reopened on a favourite, the sheet reports IsFavorites, and the star then takes the
            // mark off.
            Assert.True(favourite.IsFavorites);
            favourite.FavoritesCommand.Execute(null);
            await Until(() => PopupNavigation.Instance.PopupStack.Count == 0 && !list.ListVehicle.Single(x => x.PrivateCode == "TAI-01").IsFavorite);
        }

        [Fact]
        public async Task TheMoreMenuGroupsTheUsersMenuIntoCameraReportAndOtherPagesOfThree()
        {
            var (_, _, _, sheet) = await OpenSheetAsync("TAI-01");

            // The more menu splits the user's menu into camera, report and other pages, each
            // holding one to three items.
            sheet.MoreMenuCommand.Execute(null);

            Assert.True(sheet.IsShowMoreMenu);
            var groups = new[] { sheet.AllListCamera, sheet.AllListReport, sheet.AllListfeatures };
            Assert.All(groups.SelectMany(x => x), page => Assert.InRange(page.FeaturesItem.Count, 1, 3));
            Assert.Contains(sheet.AllListCamera.SelectMany(x => x.FeaturesItem), x => x.MenuKey == "PlaybackVideoPage");
            // Every report page's item has "Report" in its menu key.
            Assert.All(sheet.AllListReport.SelectMany(x => x.FeaturesItem), x => Assert.Contains("Report", x.MenuKey));
            Assert.Contains(sheet.AllListfeatures.SelectMany(x => x.FeaturesItem), x => x.MenuKey == "SettingsPage");
            // KpiDriverMainPage appears in none of the groups.
            Assert.DoesNotContain(groups.SelectMany(x => x).SelectMany(x => x.FeaturesItem), x => x.MenuKey == "KpiDriverMainPage");
        }

        // Rules of the route tab.

        [Fact]
        public async Task TheRouteFollowsTheChosenVehicleAndItsNewReportsAndStaysWhenTheTabIsOpenedWithoutOne()
        {
            var (app, server) = await VehicleOnlineTests.SignInAsync();
            var navigation = PrismApplicationBase.Current.Container.Resolve<INavigationService>();
            var page = ((MainPage)app.MainPage).Children.OfType<RoutePage>().Single();
            var map = page.Descendants().OfType<Core.Map>().Single();
            Task Choose(long vehicleId) => navigation.SelectTabAsync("RoutePage",
                new NavigationParameters { { "VehicleOnline", StaticSettings.ListVehicleOnline.Single(x => x.VehicleId == vehicleId) } });

            // Vehicle 1002's route starts with three points.
            await Choose(1002);
            await Until(() => map.Polylines.SingleOrDefault()?.Positions.Count == 3);

            using var client = new HttpClient();
            (await client.PostAsJsonAsync($"{server}api/vehicleonline/position", new { VehicleId = 1002, Lat = 21.05, Lng = 105.86, Velocity = 20, State = 1 })).EnsureSuccessStatusCode();
            // After a new report for 1002 the tab is selected again; the route grows to four
            // points and ends at the reported position.
            await Choose(1002);
            await Until(() => map.Polylines.SingleOrDefault()?.Positions.Count == 4);
            Assert.Equal(new Position(21.05, 105.86), map.Polylines.Single().Positions.Last());

            // The home menu's route tab names no vehicle: the route shown stays.
            await navigation.SelectTabAsync("RoutePage");
            // The check is that nothing changes, so there is no condition to poll; a fixed 200 ms
            // pause gives a wrong redraw time to happen first.
            await Task.Delay(200);
            Assert.Equal(4, map.Polylines.Single().Positions.Count);
            // The tab opened without a vehicle keeps 1002 and its four-point route.
            Assert.Equal(1002, ((RouteViewModel)page.BindingContext).Vehicle.VehicleId);
        }
    }
}
