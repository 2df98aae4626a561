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
        /// <summary>Stands in for the list tab (a later merge): it opens the sheet and keeps what comes back.</summary>
        private class ListHostPage : ContentPage { }

        private class ListHostViewModel : ViewModelBase
        {
            public ListHostViewModel(INavigationService navigationService) : base(navigationService) { }

            public INavigationParameters Returned { get; private set; }

            public override void OnNavigatedTo(INavigationParameters parameters) => Returned = parameters;
        }

        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 10000);

        /// <summary>Signs in on the sign-in page as VehicleOnlineTests.SignInAsync does, with the list tab stood in.</summary>
        private static async Task<(Application App, string Server)> SignInAsync()
        {
            var server = await ApiServerHost.StartAsync();
            Environment.SetEnvironmentVariable("BRIVIREL_API_URL", server);
            AppHost.ClearSettings();
            StaticSettings.ClearStaticSettings();
            StaticSettings.ListVehicleOnline = null;
            await PopupNavigation.Instance.PopAllAsync();
            HeadlessPlatform.Answers.Clear();
            var app = AppHost.Start(registry => registry.RegisterForNavigation<ListHostPage, ListHostViewModel>("ListHost"));
            var login = (LoginPageViewModel)AppHost.Shown(app).BindingContext;
            login.UserName.Value = "demo";
            login.Password.Value = "Fleet@2024";
            var reloaded = false;
            PrismApplicationBase.Current.Container.Resolve<IEventAggregator>().GetEvent<OnReloadVehicleOnline>().Subscribe(_ => reloaded = true);
            login.LoginCommand.Execute(null);
            await Until(() => app.MainPage is MainPage && reloaded);
            return (app, server);
        }

        /// <summary>Opens the sheet of the vehicle from the list's stand-in as GroupListVehicleViewModel.TapListVehicle does.</summary>
        private static async Task<(Application App, ListHostViewModel Host, DetailVehiclePopup Popup, VehicleInfoViewModel Sheet)> OpenSheetAsync(long vehicleId, bool isFavorite = false)
        {
            var (app, _) = await SignInAsync();
            var container = PrismApplicationBase.Current.Container;
            await container.Resolve<INavigationService>().NavigateAsync("NavigationPage/ListHost", null, true);
            var host = (ListHostViewModel)AppHost.Shown(app).BindingContext;
            var selected = container.Resolve<IMapper>().MapProperties<VehicleOnlineViewModel>(StaticSettings.ListVehicleOnline.Single(x => x.VehicleId == vehicleId), false);
            selected.IsFavorite = isFavorite;
            await host.NavigationService.NavigateAsync("DetailVehiclePopup", new NavigationParameters { { "vehicleItem", selected } }, true);
            var popup = Assert.IsType<DetailVehiclePopup>(PopupNavigation.Instance.PopupStack.Last());
            var sheet = Assert.IsType<VehicleInfoViewModel>(popup.BindingContext);
            await Until(() => sheet.AllListReport.Any());
            return (app, host, popup, sheet);
        }

        /// <summary>Taps the entry in the sheet's row of the vehicle's entries, as the user's finger does.</summary>
        private static void Tap(DetailVehiclePopup popup, string name)
        {
            var row = popup.Descendants().OfType<HorizontalListView>().Single(x => x.ItemsSource is System.Collections.IEnumerable items && items.OfType<HomeMenuItemViewModel>().Any(i => i.NameByCulture == name));
            var cell = ((Grid)row.Content).Children.Single(x => ((HomeMenuItemViewModel)x.BindingContext).NameByCulture == name);
            cell.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(cell);
        }

        private static async Task<INavigationParameters> ReturnedAsync(ListHostViewModel host, string key)
        {
            await Until(() => host.Returned?.ContainsKey(key) == true && PopupNavigation.Instance.PopupStack.Count == 0);
            return host.Returned;
        }

        [Fact]
        public async Task TheSheetShowsTheVehicleItsEntriesAndTheUsersMenu()
        {
            var (_, _, popup, sheet) = await OpenSheetAsync(1001);

            Assert.Equal("TAI-01", sheet.VehicleName);
            var shown = popup.Descendants().OfType<Label>().Select(x => x.Text).ToList();
            Assert.Contains("TAI-01", shown);
            Assert.Subset(shown.ToHashSet(), new[] { "Route", "Vehicle detail", "Images", "Video", "Video playback", "Support" }.ToHashSet());
            Assert.Contains(sheet.FavouriteMenuItems.SelectMany(x => x.FeaturesItem), x => x.MenuKey == "OnlinePage");
        }

        [Fact]
        public async Task AVehicleEntryGoesBackToTheListWithItsMenuKey()
        {
            var (_, host, popup, _) = await OpenSheetAsync(1001);

            Tap(popup, "Route");

            Assert.Equal(MenuKeyType.Route, (await ReturnedAsync(host, "MenuPageItem")).GetValue<MenuKeyType>("MenuPageItem"));
        }

        [Fact]
        public async Task TheStarGoesBackWithTheVehiclesNewFavouriteMark()
        {
            var (_, host, _, sheet) = await OpenSheetAsync(1002);

            sheet.FavoritesCommand.Execute(null);

            Assert.True((await ReturnedAsync(host, "FavoriteVehicle")).GetValue<bool>("FavoriteVehicle"));
        }

        [Fact]
        public async Task AnItemOfTheUsersMenuGoesBackWithItsPage()
        {
            var (_, host, _, sheet) = await OpenSheetAsync(1001);

            sheet.NavigativeCommand.Execute(sheet.AllListReport.First().FeaturesItem.First(x => x.MenuKey == "ActivityDetailsReportPage"));

            Assert.Equal("ActivityDetailsReportPage", (await ReturnedAsync(host, "pagetoNavigation")).GetValue<string>("pagetoNavigation"));
        }

        [Fact]
        public async Task CustomClosesTheSheetAndOpensTheUsersFavourites()
        {
            var (app, _, _, sheet) = await OpenSheetAsync(1001);

            sheet.NavigateToFavoriteCommand.Execute(null);

            await Until(() => AppHost.Shown(app) is FavoritesConfigurationsPage);
            Assert.Empty(PopupNavigation.Instance.PopupStack);
        }

        [Fact]
        public async Task TheRouteTabShowsTheRouteOfTheChosenVehicle()
        {
            var (app, _) = await SignInAsync();
            var main = (MainPage)app.MainPage;

            // As GroupListVehicleViewModel.GoRoutePage does for the vehicle chosen in the list.
            await PrismApplicationBase.Current.Container.Resolve<INavigationService>().SelectTabAsync("RoutePage",
                new NavigationParameters { { "VehicleOnline", StaticSettings.ListVehicleOnline.Single(x => x.VehicleId == 1001) } });

            var page = Assert.IsType<RoutePage>(main.CurrentPage);
            var map = page.Descendants().OfType<Core.Map>().Single();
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
            var (_, host, popup, _) = await OpenSheetAsync(1001);
            popup.SendBackgroundClick();
            await Until(() => PopupNavigation.Instance.PopupStack.Count == 0);
            Assert.False(host.Returned.ContainsKey("MenuPageItem") || host.Returned.ContainsKey("FavoriteVehicle") || host.Returned.ContainsKey("pagetoNavigation"));

            var (_, favouriteHost, _, favourite) = await OpenSheetAsync(1001, isFavorite: true);
            Assert.True(favourite.IsFavorites);
            favourite.FavoritesCommand.Execute(null);
            Assert.False((await ReturnedAsync(favouriteHost, "FavoriteVehicle")).GetValue<bool>("FavoriteVehicle"));
        }

        [Fact]
        public async Task TheMoreMenuGroupsTheUsersMenuIntoCameraReportAndOtherPagesOfThree()
        {
            var (_, _, _, sheet) = await OpenSheetAsync(1001);

            sheet.MoreMenuCommand.Execute(null);

            Assert.True(sheet.IsShowMoreMenu);
            var groups = new[] { sheet.AllListCamera, sheet.AllListReport, sheet.AllListfeatures };
            Assert.All(groups.SelectMany(x => x), page => Assert.InRange(page.FeaturesItem.Count, 1, 3));
            Assert.Contains(sheet.AllListCamera.SelectMany(x => x.FeaturesItem), x => x.MenuKey == "PlaybackVideoPage");
            Assert.All(sheet.AllListReport.SelectMany(x => x.FeaturesItem), x => Assert.Contains("Report", x.MenuKey));
            Assert.Contains(sheet.AllListfeatures.SelectMany(x => x.FeaturesItem), x => x.MenuKey == "SettingsPage");
            Assert.DoesNotContain(groups.SelectMany(x => x).SelectMany(x => x.FeaturesItem), x => x.MenuKey == "KpiDriverMainPage");
        }

        // Rules of the route tab.

        [Fact]
        public async Task TheRouteFollowsTheChosenVehicleAndItsNewReportsAndStaysWhenTheTabIsOpenedWithoutOne()
        {
            var (app, server) = await SignInAsync();
            var navigation = PrismApplicationBase.Current.Container.Resolve<INavigationService>();
            var page = ((MainPage)app.MainPage).Children.OfType<RoutePage>().Single();
            var map = page.Descendants().OfType<Core.Map>().Single();
            Task Choose(long vehicleId) => navigation.SelectTabAsync("RoutePage",
                new NavigationParameters { { "VehicleOnline", StaticSettings.ListVehicleOnline.Single(x => x.VehicleId == vehicleId) } });

            await Choose(1002);
            await Until(() => map.Polylines.SingleOrDefault()?.Positions.Count == 3);

            using var client = new HttpClient();
            (await client.PostAsJsonAsync($"{server}api/vehicleonline/position", new { VehicleId = 1002, Lat = 21.05, Lng = 105.86, Velocity = 20, State = 1 })).EnsureSuccessStatusCode();
            await Choose(1002);
            await Until(() => map.Polylines.SingleOrDefault()?.Positions.Count == 4);
            Assert.Equal(new Position(21.05, 105.86), map.Polylines.Single().Positions.Last());

            // The home menu's route tab names no vehicle: the route shown stays.
            await navigation.SelectTabAsync("RoutePage");
            await Task.Delay(200);
            Assert.Equal(4, map.Polylines.Single().Positions.Count);
            Assert.Equal(1002, ((RouteViewModel)page.BindingContext).Vehicle.VehicleId);
        }
    }
}
