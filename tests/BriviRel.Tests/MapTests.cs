/*
 * Checks the live map tab after a real sign-in, working through the page, its view model and its
 * Google map control. OpenMapAsync selects the tab without clustering, waits for pins, and returns
 * the page, the view model, the map and the server address, which one test uses to post a vehicle
 * move over HTTP. Each vehicle is drawn as two pins that share its plate as their label, so pin
 * counts are doubled and Plates removes the duplicates. One test turns the cluster setting on and
 * restores it in a finally block, because that setting is a static shared by all tests.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using BriviRel.Core;
using BriviRel.Core.Helpers;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Entities.ModelViews;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xunit;
using Map = BriviRel.Core.Map;

namespace BriviRel.Tests
{
    /// <summary>Area 2: the live map tab after sign-in (OnlinePageNoCluster, the cluster setting being off).</summary>
    public class MapTests
    {
        /// <summary>
        /// Polls the condition for up to 10000 ms; pins, the info box and the camera all update
        /// after the triggering call returns.
        /// </summary>
        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 10000);

        /// <summary>Signs in and taps the map tab, until it shows the vehicles.</summary>
        private static async Task<(OnlinePageNoCluster Page, OnlinePageViewModel Vm, Map Map, string Server)> OpenMapAsync()
        {
            var (app, server) = await VehicleOnlineTests.SignInAsync();
            var main = (MainPage)app.MainPage;
            var page = main.Children.OfType<OnlinePageNoCluster>().Single();
            // Setting CurrentPage does what a tab tap does; the pins load afterwards, hence the
            // wait below.
            main.CurrentPage = page;
            var map = page.FindByName<Map>("googleMap");
            await Until(() => map.Pins.Count > 0);
            return (page, (OnlinePageViewModel)page.BindingContext, map, server);
        }

        /// <summary>
        /// Distinct collapses each vehicle's pin pair to one plate, and the plates are sorted so
        /// they can be compared with the sorted arrays in the tests.
        /// </summary>
        private static string[] Plates(Map map) => map.Pins.Select(x => x.Label).Distinct().OrderBy(x => x).ToArray();

        private static void Tap(SfListView list, object item)
        {
            // Finds the drawn row whose content is bound to the item and that carries a tap
            // recogniser; First throws if that row has not been drawn.
            var row = list.Descendants().OfType<ContentView>().First(x => x.Content?.BindingContext == item && x.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
            row.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(row);
        }

        [Fact]
        public async Task TheMapTabShowsEachVehicleAsAPinPairButNotTheHiddenOne()
        {
            var (_, _, map, _) = await OpenMapAsync();

            // 1005 (debt) is shown too; 1008 is hidden everywhere.
            Assert.Equal(new[] { "29B-111.22", "29B-333.44", "29C-123.45", "29C-678.90", "30A-555.66" }, Plates(map));
            // Ten pins for five plates, two per vehicle.
            Assert.Equal(10, map.Pins.Count);
        }

        [Fact]
        public async Task TheStatusSummaryCountsTheVehiclesAndATappedStatusKeepsOnlyItsVehicles()
        {
            var (page, vm, map, _) = await OpenMapAsync();
            var list = page.FindByName<SfListView>("lvStatusCar");
            var statuses = list.ItemsSource.Cast<VehicleStatusViewModel>().ToList();
            // The All group counts the same five vehicles the map shows.
            Assert.Equal(5, statuses.Single(x => x.ID == (int)VehicleStatusGroup.All).CountCar);

            var stopped = statuses.Single(x => x.ID == (int)VehicleStatusGroup.Stopped);
            Tap(list, stopped);

            // The pin count is twice the group's CountCar because every vehicle has a pin pair.
            await Until(() => vm.VehicleStatusSelected == VehicleStatusGroup.Stopped && map.Pins.Count == stopped.CountCar * 2);
            // Every remaining pin must belong to a listed vehicle whose velocity is 0.
            Assert.All(map.Pins, x => Assert.Contains(vm.ListVehicleStatus, v => v.VehiclePlate == x.Label && v.Velocity == 0));
        }

        [Fact]
        public async Task TappingAVehiclesPinShowsItInTheInfoBox()
        {
            var (page, vm, map, _) = await OpenMapAsync();

            map.SendPinClicked(map.Pins.First(x => x.Label == "29C-123.45"));

            var box = page.FindByName<OnlineCarInfoView>("boxInfo");
            // 1001 is TAI-01's vehicle id, which is also written into the search text.
            await Until(() => box.Vehicle?.VehicleId == 1001);
            Assert.Equal("TAI-01", vm.CarSearch);
            // A TranslationY of 0 means the info box sits in its shown position.
            Assert.Equal(0, box.TranslationY);
            // The camera moves after the tap, so its target latitude is polled to within 0.0001.
            await Until(() => Math.Abs(map.CameraPosition.Target.Latitude - 21.0285) < 0.0001);
        }

        [Fact]
        public async Task TheSearchOffersTheMapsVehiclesAndThePickedOneIsShown()
        {
            var (page, vm, _, _) = await OpenMapAsync();

            // The vehicle look-up opens as a modal, which Shown<T> waits for.
            vm.SelectVehicleCommand.Execute(null);
            var lookUp = await Shown<VehicleLookUpViewModel>();
            // The vehicle hidden from the map is not offered in the search either.
            Assert.DoesNotContain(lookUp.ListVehicle, x => x.VehicleId == 1008);
            lookUp.TapListVehicleCommand.Execute(new Syncfusion.ListView.XForms.ItemTappedEventArgs(lookUp.ListVehicle.Single(x => x.PrivateCode == "TAI-02")));

            var box = page.FindByName<OnlineCarInfoView>("boxInfo");
            await Until(() => box.Vehicle?.VehicleId == 1002);
            Assert.Equal("TAI-02", vm.CarSearch);
        }

        [Fact]
        public async Task TheMapTypeButtonSwitchesStreetAndSatellite()
        {
            var (_, vm, map, _) = await OpenMapAsync();

            vm.ChangeMapTypeCommand.Execute(null);
            // The first press switches to Hybrid and the second returns to Street.
            Assert.Equal(Xamarin.Forms.GoogleMaps.MapType.Hybrid, map.MapType);
            vm.ChangeMapTypeCommand.Execute(null);
            Assert.Equal(Xamarin.Forms.GoogleMaps.MapType.Street, map.MapType);
        }

        [Fact]
        public async Task AVehiclesMoveFromTheHubMovesItsPins()
        {
            var (_, _, map, server) = await OpenMapAsync();

            using var client = new HttpClient();
            // Posts a new position for 1002 to the server the sign-in returned; the map learns of
            // it from the server's hub, not from this call.
            var report = await client.PostAsJsonAsync($"{server}api/vehicleonline/position", new { VehicleId = 1002, Lat = 21.06, Lng = 105.9, Velocity = 30, State = 1 });
            report.EnsureSuccessStatusCode();

            // Both pins of the vehicle's pair must move to the reported position.
            await Until(() => map.Pins.Where(x => x.Label == "29C-678.90").All(x => x.Position == new Xamarin.Forms.GoogleMaps.Position(21.06, 105.9)));
        }

        [Fact]
        public async Task TheDirectionAndSettingsButtonsOpenTheirPages()
        {
            var (_, vm, _, _) = await OpenMapAsync();

            // Requests location permission first so that the direction page can open.
            await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>();
            vm.PushDirectionPageCommand.Execute(null);
            await Until(() => Modal() == nameof(DirectionPage));
            // Pops the direction page so that the settings page becomes the top modal.
            await Application.Current.MainPage.Navigation.PopModalAsync();
            vm.NavigateToSettingsCommand.Execute(null);
            await Until(() => Modal() == nameof(SettingsPage));
        }

        [Fact]
        public async Task WithClustersOnTheMapTabIsOnlinePageShowingTheVehiclesAndAPickedOne()
        {
            // This is a static setting, so it is switched back off in the finally block.
            MobileUserSettingHelper.EnableShowCluster = true;
            try
            {
                var (app, _) = await VehicleOnlineTests.SignInAsync();
                var main = (MainPage)app.MainPage;
                var page = main.Children.OfType<OnlinePage>().Single();
                main.CurrentPage = page;
                var map = page.Descendants().OfType<Map>().Single();
                // The clustered page shows the same 10 pins, and the hidden vehicle's plate is
                // absent.
                await Until(() => map.Pins.Count == 10);
                Assert.DoesNotContain(map.Pins, x => x.Label == "30F-000.01");

                map.SendPinClicked(map.Pins.First(x => x.Label == "29C-678.90"));
                // The pin click is handled synchronously, so the info box is checked without
                // waiting.
                Assert.Equal(1002, page.Descendants().OfType<OnlineCarInfoView>().Single().Vehicle.VehicleId);
                Assert.Equal("TAI-02", ((OnlinePageViewModel)page.BindingContext).CarSearch);
            }
            finally
            {
                MobileUserSettingHelper.EnableShowCluster = false;
            }
        }

        private static string Modal()
        {
            // Gives the type name of the current page of the top modal navigation page, or null
            // when no modal is open.
            var top = Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as NavigationPage;
            return top?.CurrentPage?.GetType().Name;
        }

        private static async Task<T> Shown<T>() where T : class
        {
            T shown = null;
            // Polls until the top modal's current page has a binding context of type T, and keeps
            // that context through the assignment.
            await Until(() => (shown = (Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as NavigationPage)?.CurrentPage?.BindingContext as T) != null);
            return shown;
        }
    }
}
