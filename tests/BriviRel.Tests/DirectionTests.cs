/*
 * Drives the directions screen, both between two chosen places and along a vehicle's reported
 * route, and checks distances, tolls, fees, bookmarks and the expense totals in the route details.
 * OpenDirectionsAsync signs in and opens the directions from the map tab or the home menu. Shown,
 * ShownModel and ShownPage poll the current page of the NavigationPage on top of the modal stack,
 * matching either its page type or its BindingContext type. Most tests point BRIVIREL_REALM at a
 * new temp file, each getting a path of its own. The bookmark test signs in twice against the same
 * server so server-held bookmarks carry over.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core.Models;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using BriviRel.Entities;
using Prism.Commands;
using Prism.Ioc;
using Xamarin.Forms;
using Xunit;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;
using Map = BriviRel.Core.Map;

namespace BriviRel.Tests
{
    /// <summary>Area 9: directions from the map tab's button, and the places they go from and to.</summary>
    public class DirectionTests
    {
        /// <summary>
        /// Polls with a limit of 10000, half the one DeliveryExpenseTests uses.
        /// </summary>
        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 10000);

        /// <summary>Signs in (against the server given, else a new one) and taps the map tab's direction button (or the home menu's item), until the directions show.</summary>
        private static async Task<(DirectionPage Page, DirectionViewModel Vm, string Server)> OpenDirectionsAsync(string server = null, bool fromMenu = false)
        {
            // SignInAsync returns the server address it used. Passing that back lets a second
            // sign-in reach the same server and its stored bookmarks.
            var (app, started) = await VehicleOnlineTests.SignInAsync(server: server);
            // The user has let the app at the phone's position, which the directions' maps show.
            await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>();
            var main = (MainPage)app.MainPage;
            // The map tab's view model is reached through MainPage's children. Single() fails
            // unless exactly one OnlinePageNoCluster tab exists.
            var map = (OnlinePageViewModel)main.Children.OfType<OnlinePageNoCluster>().Single().BindingContext;
            if (fromMenu)
            {
                await AppHost.OpenMenuItemAsync(app, "DirectionPage");
            }
            else
            {
                map.PushDirectionPageCommand.Execute(null);
            }
            // Whichever way it was opened, the method waits until DirectionPage is the top modal
            // page before returning it and its view model.
            var page = await Shown<DirectionPage>();
            return (page, (DirectionViewModel)page.BindingContext, started);
        }

        private static async Task<T> Shown<T>() where T : Page
        {
            // The lambda assigns to shown on each poll, so after the wait it holds the page that
            // satisfied the condition. The result is null whenever the top modal is missing, is
            // not a NavigationPage, or shows another page type.
            T shown = null;
            await Until(() => (shown = (Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as NavigationPage)?.CurrentPage as T) != null);
            return shown;
        }

        /// <summary>
        /// Waits through ShownPage for a page whose BindingContext is a T, then returns that
        /// context cast to T.
        /// </summary>
        private static async Task<T> ShownModel<T>() where T : class => (T)(await ShownPage<T>()).BindingContext;

        /// <summary>
        /// Matches on the BindingContext type instead of the page class. The map pickers rely on
        /// this, since the test needs their page to find the control named "map".
        /// </summary>
        private static async Task<Page> ShownPage<T>() where T : class
        {
            Page shown = null;
            await Until(() => ((shown = (Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as NavigationPage)?.CurrentPage)?.BindingContext as T) != null);
            return shown;
        }

        [Fact]
        public async Task APlaceFoundBySearchAndALandmarkGiveTheRouteBetweenThemWithItsCost()
        {
            // A fresh file path in the temp folder per run, so this test starts from a store of
            // its own.
            Environment.SetEnvironmentVariable("BRIVIREL_REALM", Path.Combine(Path.GetTempPath(), $"brivirel-realm-{Guid.NewGuid()}.json"));
            var (page, vm, _) = await OpenDirectionsAsync();
            var points = vm.FindByPointViewModel;

            points.SelectStartLocationCommand.Execute();
            var select = await ShownModel<SelectLocationViewModel>();
            select.FindLocationCommand.Execute();
            var find = await ShownModel<FindLocationViewModel>();
            // Clearing the text must give no results. Nothing changes to poll for, so the test
            // waits a fixed 1500 before checking the list is empty.
            find.FindLocationCommand.Execute(new TextChangedEventArgs("x", ""));
            await Task.Delay(1500);
            Assert.Empty(find.ListLocations);
            // The unaccented query "hoan kiem" must find the accented place, and only one.
            find.FindLocationCommand.Execute(new TextChangedEventArgs("", "hoan kiem"));
            await Until(() => find.ListLocations.Count == 1);
            find.SelectLocationCommand.Execute(new ItemTappedEventArgs(find.ListLocations[0]));
            await Until(() => points.SelectedStartLocation.Address == "Hoàn Kiếm, Hà Nội");

            points.SelectEndLocationCommand.Execute();
            select = await ShownModel<SelectLocationViewModel>();
            select.SelectLandmarkLocationCommand.Execute();
            var landmarks = await ShownModel<SelectLandmarkLocationViewModel>();
            // The landmark list loads asynchronously and must hold all 3 before one is picked by
            // name.
            await Until(() => landmarks.ListLandmarkLocations.Count == 3);
            landmarks.SelectLandmarkLocationCommand.Execute(new ItemTappedEventArgs(landmarks.ListLandmarkLocations.Single(x => x.Name == "Kho Long Biên")));
            await Until(() => points.SelectedEndLocation.Address == "Kho Long Biên");

            points.GetDirectionRouteByPointCommand.Execute();
            await Until(() => points.DirectionDetail != null);
            // About 2.66 km at 0.08 l/km and 23,000 a litre; no toll station on the way.
            Assert.InRange(points.DirectionDetail.TotalDistance, 2.6, 2.7);
            Assert.Equal(0, points.DirectionDetail.TotalToll);
            // The fee is fuel litres rounded to 2 decimals times 23000. At 2.66 km: 0.08 × 2.66 =
            // 0.2128, rounded to 0.21, then × 23000 = 4830, compared to 3 decimals.
            Assert.Equal(Math.Round(0.08 * points.DirectionDetail.TotalDistance, 2) * 23000, points.DirectionDetail.TotalFee, 3);
            // The map is found by name inside the by-point tab, since the page holds one map per
            // tab.
            var map = page.Descendants().OfType<FindByPointTab>().Single().FindByName<Map>("map");
            Assert.Single(map.Polylines);
            // The single polyline starts at Hoàn Kiếm's latitude and ends at the landmark's.
            Assert.Equal(21.0285, map.Polylines[0].Positions.First().Latitude, 0.0001);
            Assert.Equal(21.0455, map.Polylines[0].Positions.Last().Latitude, 0.0001);
        }

        [Fact]
        public async Task AVehiclesPositionBookmarkedIsOfferedAgainAfterANewStartAmongTheBookmarksAndRecentPlaces()
        {
            Environment.SetEnvironmentVariable("BRIVIREL_REALM", Path.Combine(Path.GetTempPath(), $"brivirel-realm-{Guid.NewGuid()}.json"));
            var (_, vm, server) = await OpenDirectionsAsync();
            var points = vm.FindByPointViewModel;
            points.SelectStartLocationCommand.Execute();
            var select = await ShownModel<SelectLocationViewModel>();
            select.SelectVehicleLocationCommand.Execute();
            var vehicles = await ShownModel<SelectVehicleLocationViewModel>();
            // The lowercase "tai-01" must match the vehicle's code. Assert.Single runs without a
            // wait, so the filtering completes within Execute.
            vehicles.SearchCommand.Execute(new TextChangedEventArgs("", "tai-01"));
            var vehicle = Assert.Single(vehicles.ListVehicleLocations);
            vehicles.SelectVehicleLocationCommand.Execute(new ItemTappedEventArgs(vehicle));
            // The vehicle's position resolves to the Hoàn Kiếm address, which becomes the start.
            await Until(() => points.SelectedStartLocation.Address == "Hoàn Kiếm, Hà Nội");
            Assert.False(points.IsBookmarkStartLocation);
            points.ChangeBookmarkStartLocationStatusCommand.Execute();
            await Until(() => points.IsBookmarkStartLocation);

            (_, vm, _) = await OpenDirectionsAsync(server);
            vm.FindByPointViewModel.SelectEndLocationCommand.Execute();
            select = await ShownModel<SelectLocationViewModel>();
            await Until(() => select.ListBookmarkLocations.Count == 1);
            Assert.Equal("Hoàn Kiếm, Hà Nội", select.ListBookmarkLocations[0].AddressName);
            var recent = Assert.Single(select.ListRecentLocations);
            Assert.Equal("Hoàn Kiếm, Hà Nội", recent.AddressName);
            select.SelectRecentLocationCommand.Execute(recent);
            await Until(() => vm.FindByPointViewModel.SelectedEndLocation.Address == "Hoàn Kiếm, Hà Nội");
            // The recent place picked as the end matches the bookmark, so the end location shows
            // as bookmarked without being tapped.
            Assert.True(vm.FindByPointViewModel.IsBookmarkEndLocation);

            // Tapped again, the bookmark is taken away: the server holds it no more.
            vm.FindByPointViewModel.ChangeBookmarkEndLocationStatusCommand.Execute();
            await Until(() => !vm.FindByPointViewModel.IsBookmarkEndLocation);
            using var client = new System.Net.Http.HttpClient();
            // The server is queried directly for this user's bookmarks and must answer with an
            // empty JSON array.
            Assert.Equal("[]", await client.GetStringAsync($"{server}api/direction/bookmarks?userId={Core.StaticSettings.User.UserId}"));
        }

        [Fact]
        public async Task AVehiclesRouteOfTheDayIsDrawnThroughThePositionsItReported()
        {
            Environment.SetEnvironmentVariable("BRIVIREL_REALM", Path.Combine(Path.GetTempPath(), $"brivirel-realm-{Guid.NewGuid()}.json"));
            // Opens through the home menu, the path that other tests skip.
            var (page, vm, _) = await OpenDirectionsAsync(fromMenu: true);
            var route = vm.FindByRouteViewModel;
            route.SelectedStartDate = DateTime.Now.AddMinutes(-30);
            route.SelectedEndDate = DateTime.Now.AddMinutes(1);
            route.SelectVehicleCommand.Execute();
            var lookUp = await ShownModel<VehicleLookUpViewModel>();
            lookUp.TapListVehicleCommand.Execute(new ItemTappedEventArgs(lookUp.ListVehicle.Single(x => x.PrivateCode == "TAI-01")));
            await Until(() => route.SelectedVehicle.VehicleId == 1001);

            route.GetDirectionRouteByRouteCommand.Execute();
            await Until(() => route.DirectionDetail != null);
            // The four positions reported before, then the last one.
            var map = page.Descendants().OfType<FindByRouteTab>().Single().FindByName<Map>("map");
            // The route's polyline appears on the by-route tab's map after DirectionDetail is set,
            // so it is polled separately.
            await Until(() => map.Polylines.Count == 1);
            // Five points: the four earlier reports plus the last position.
            Assert.Equal(5, route.DirectionDetail.Points.Count);
            Assert.True(route.DirectionDetail.TotalDistance > 0);
        }

        [Fact]
        public async Task TheVehicleRouteRefusesASpanOverTwoDaysAndDrawsAVehiclesSinglePosition()
        {
            string toast = null;
            // Toasts are captured through MessagingCenter. The finally below unsubscribes, so
            // later messages cannot write into this closure.
            MessagingCenter.Subscribe<object, string>(this, Core.Helpers.DisplayMessage.ToastMessage, (sender, message) => toast = message);
            try
            {
                var (page, vm, _) = await OpenDirectionsAsync();
                var route = vm.FindByRouteViewModel;
                route.SelectVehicleCommand.Execute();
                var lookUp = await ShownModel<VehicleLookUpViewModel>();
                lookUp.TapListVehicleCommand.Execute(new ItemTappedEventArgs(lookUp.ListVehicle.Single(x => x.PrivateCode == "KHACH-02")));
                await Until(() => route.SelectedVehicle.VehicleId == 1004);

                // Thirty minutes before midnight falls on yesterday. The span therefore covers two
                // days and must be refused.
                route.SelectedStartDate = DateTime.Today.AddMinutes(-30);
                route.SelectedEndDate = DateTime.Now;
                route.GetDirectionRouteByRouteCommand.Execute();
                // The toast is checked straight after Execute, with no wait, so this check runs
                // before the command awaits anything.
                Assert.Equal("Error: Hệ thống chỉ hỗ trợ tìm kiếm trong cùng 1 ngày", toast);

                // KHACH-02 reported nothing before its last position: the route is that one point.
                route.SelectedStartDate = DateTime.Today;
                route.SelectedEndDate = DateTime.Now.AddMinutes(1);
                route.GetDirectionRouteByRouteCommand.Execute();
                await Until(() => route.DirectionDetail != null);
                Assert.Single(route.DirectionDetail.Points);
                // A single point gives a distance of 0, yet a polyline is still drawn.
                Assert.Equal(0, route.DirectionDetail.TotalDistance);
                var map = page.Descendants().OfType<FindByRouteTab>().Single().FindByName<Map>("map");
                await Until(() => map.Polylines.Count == 1);
            }
            finally
            {
                MessagingCenter.Unsubscribe<object, string>(this, Core.Helpers.DisplayMessage.ToastMessage);
            }
        }

        [Fact]
        public async Task APointChosenOnTheMapPastATollStationIsChargedByTheVehicleTypeChosenInTheDetail()
        {
            Environment.SetEnvironmentVariable("BRIVIREL_REALM", Path.Combine(Path.GetTempPath(), $"brivirel-realm-{Guid.NewGuid()}.json"));
            var (_, vm, _) = await OpenDirectionsAsync();
            var points = vm.FindByPointViewModel;
            // The phone is in Hoàn Kiếm: "my location" is the start.
            Environment.SetEnvironmentVariable("BRIVIREL_LOCATION", "21.0285,105.8542");
            try
            {
                points.SelectStartLocationCommand.Execute();
                var current = await ShownModel<SelectLocationViewModel>();
                current.SelectCurrentLocationCommand.Execute();
                await Until(() => points.SelectedStartLocation.Address == "Hoàn Kiếm, Hà Nội");
            }
            finally
            {
                Environment.SetEnvironmentVariable("BRIVIREL_LOCATION", null);
            }

            // South of Pháp Vân's toll station: the map is moved there, then the point confirmed.
            points.SelectEndLocationCommand.Execute();
            var select = await ShownModel<SelectLocationViewModel>();
            select.SelectOnMapLocationCommand.Execute();
            var onMap = await ShownPage<SelectOnMapLocationViewModel>();
            // Moving the camera sets the point that the confirm command then takes from the map.
            onMap.FindByName<Map>("map").MoveCamera(Xamarin.Forms.GoogleMaps.CameraUpdateFactory.NewPosition(new Xamarin.Forms.GoogleMaps.Position(20.93, 105.846)));
            ((SelectOnMapLocationViewModel)onMap.BindingContext).SelectOnMapLocationCommand.Execute();
            // The chosen point's address is its coordinates written as text.
            await Until(() => points.SelectedEndLocation.Address == "20.93, 105.846");

            points.GetDirectionRouteByPointCommand.Execute();
            await Until(() => points.DirectionDetail != null);
            Assert.Equal(1, points.DirectionDetail.TotalToll);
            // One toll station costing 35000 for the route's default vehicle type.
            Assert.Equal(35000, points.DirectionDetail.TotalTollFee);

            points.PushDirectionDetailCommand.Execute();
            var detail = await ShownModel<Core.ViewModels.Direction.FindByPoint.DirectionDetailForPointViewModel>();
            Assert.NotEmpty(detail.ListDirectionRouteDetail);
            detail.SelectVehicleTypeCommand.Execute();
            var types = await ShownModel<SelectVehicleTypeViewModel>();
            await Until(() => types.ListVehicleTypes.Count == 3);
            types.SelectVehicleTypeCommand.Execute(new ItemTappedEventArgs(types.ListVehicleTypes.Single(x => x.Name == "Xe tải từ 4 đến 10 tấn")));
            // The recalculation after picking a type arrives asynchronously, so the test polls
            // until the toll fee is 75000.
            await Until(() => detail.DirectionDetail.TotalTollFee == 75000);
            // The total is fuel plus toll, and no expense has been added to it.
            Assert.Equal(detail.DirectionDetail.TotalFuelFee + 75000, detail.DirectionDetail.TotalFee);
        }

        /// <summary>Ticks "Ăn uống" in a detail's expense picker and types its cost, then deletes it, ticks it again and unticks it: the total is the route's alone again each time.</summary>
        private static async Task AnExpenseLeavesTheTotalAsync(DelegateCommand select, Func<IList<ExpensesTypeResponse>> listed, DelegateCommand<object> calculate, DelegateCommand<object> delete, DirectionRouteResponse detail)
        {
            // The route's total before any expense is kept as the baseline that every later check
            // returns to.
            var total = detail.TotalFee;
            // Ticking "Ăn uống" adds it when it is not yet selected and removes it when it is.
            // count is the expected number of selected expenses afterwards.
            async Task ToggleMealsAsync(int count)
            {
                select.Execute();
                var types = await ShownModel<SelectExpensesTypeViewModel>();
                await Until(() => types.ListExpensesTypes.Count == 3);
                types.CheckExpensesTypeCommand.Execute(new ItemTappedEventArgs(types.ListExpensesTypes.Single(x => x.Name == "Ăn uống")));
                types.SelectExpensesTypeCommand.Execute();
                await Until(() => listed().Count == count);
                if (count == 1)
                {
                    listed()[0].Fee = 50000;
                    // After Fee is set, the calculate command runs with the edited item. The total
                    // is checked at once, so it must be updated by the time Execute returns.
                    calculate.Execute(listed()[0]);
                    Assert.Equal(total + 50000, detail.TotalFee);
                }
            }

            await ToggleMealsAsync(1);
            // Deleting the expense must bring both the expense fee and the total back to the
            // baseline.
            delete.Execute(listed()[0]);
            Assert.Equal((0d, total), (detail.TotalExpensesFee, detail.TotalFee));
            await ToggleMealsAsync(1);
            // Here the expense is still selected, so ticking it again unticks it and the picker
            // returns none.
            await ToggleMealsAsync(0);
            Assert.Equal((0d, total), (detail.TotalExpensesFee, detail.TotalFee));
        }

        [Fact]
        public async Task AnExpenseDeletedOrUntickedInTheDetailOfPointsOrOfAVehiclesRouteLeavesItsTotal()
        {
            Environment.SetEnvironmentVariable("BRIVIREL_REALM", Path.Combine(Path.GetTempPath(), $"brivirel-realm-{Guid.NewGuid()}.json"));
            var (_, vm, _) = await OpenDirectionsAsync();
            var points = vm.FindByPointViewModel;
            // Opens the location picker through the given command, switches to the landmark list
            // and picks the named landmark.
            async Task PickLandmarkAsync(DelegateCommand open, string name)
            {
                open.Execute();
                (await ShownModel<SelectLocationViewModel>()).SelectLandmarkLocationCommand.Execute();
                var landmarks = await ShownModel<SelectLandmarkLocationViewModel>();
                await Until(() => landmarks.ListLandmarkLocations.Count == 3);
                landmarks.SelectLandmarkLocationCommand.Execute(new ItemTappedEventArgs(landmarks.ListLandmarkLocations.Single(x => x.Name == name)));
            }
            await PickLandmarkAsync(points.SelectStartLocationCommand, "Bãi xe Cầu Giấy");
            await Until(() => points.SelectedStartLocation.Address == "Bãi xe Cầu Giấy");
            await PickLandmarkAsync(points.SelectEndLocationCommand, "Kho Long Biên");
            await Until(() => points.SelectedEndLocation.Address == "Kho Long Biên");
            points.GetDirectionRouteByPointCommand.Execute();
            await Until(() => points.DirectionDetail != null);
            points.PushDirectionDetailCommand.Execute();
            var byPoints = await ShownModel<Core.ViewModels.Direction.FindByPoint.DirectionDetailForPointViewModel>();
            // The list is passed as a lambda, so each call reads the current property whether the
            // collection is replaced or changed in place. The same helper then runs on both detail
            // view models.
            await AnExpenseLeavesTheTotalAsync(byPoints.SelectExpensesTypeCommand, () => byPoints.ListSelectedExpensesTypes, byPoints.CalculateDirectionExpensesCommand, byPoints.DeleteExpensesTypeCommand, byPoints.DirectionDetail);
            byPoints.GoBackCommand.Execute();
            // The by-point detail must be closed and DirectionPage shown again before the route
            // tab is used.
            await Shown<DirectionPage>();

            var route = vm.FindByRouteViewModel;
            route.SelectedStartDate = DateTime.Now.AddMinutes(-30);
            route.SelectedEndDate = DateTime.Now.AddMinutes(1);
            route.SelectVehicleCommand.Execute();
            var lookUp = await ShownModel<VehicleLookUpViewModel>();
            lookUp.TapListVehicleCommand.Execute(new ItemTappedEventArgs(lookUp.ListVehicle.Single(x => x.PrivateCode == "TAI-01")));
            await Until(() => route.SelectedVehicle.VehicleId == 1001);
            route.GetDirectionRouteByRouteCommand.Execute();
            await Until(() => route.DirectionDetail != null);
            route.PushDirectionDetailCommand.Execute();
            var byRoute = await ShownModel<DirectionDetailForRouteViewModel>();
            await AnExpenseLeavesTheTotalAsync(byRoute.SelectExpensesTypeCommand, () => byRoute.ListSelectedExpensesTypes, byRoute.CalculateDirectionExpensesCommand, byRoute.DeleteExpensesTypeCommand, byRoute.DirectionDetail);
        }

        [Fact]
        public async Task ADeliveryLocationIsPickedOnTheMapOrAmongTheCompanysPoints()
        {
            try
            {
                // Reuses the delivery add page's setup, including the environment variables it
                // sets.
                var (app, _, modify) = await DeliveryExpenseTests.OpenAddAsync();

                modify.SelectDeliveryOnCompanyPointCommand.Execute();
                var points = await ShownModel<SelectDeliveryOnCompanyPointViewModel>();
                await Until(() => points.ListDeliveryOnCompanyPoint.Count == 3);
                // The unaccented "long bien" narrows the 3 company points to 1.
                points.SearchDeliveryOnCompanyPointCommand.Execute(new TextChangedEventArgs("", "long bien"));
                await Until(() => points.ListDeliveryOnCompanyPoint.Count == 1);
                points.SelectDeliveryOnCompanyPointCommand.Execute(new ItemTappedEventArgs(points.ListDeliveryOnCompanyPoint[0]));
                await Until(() => modify.SelectedLocation?.PK_LandmarkID == 501);
                // The company point keeps its own radius of 200.
                Assert.Equal(200, modify.SelectedLocation.Radius);

                modify.SelectDeliveryOnMapCommand.Execute();
                var onMap = await ShownPage<SelectDeliveryOnMapViewModel>();
                onMap.FindByName<Map>("map").MoveCamera(Xamarin.Forms.GoogleMaps.CameraUpdateFactory.NewPosition(new Xamarin.Forms.GoogleMaps.Position(21.01, 105.82)));
                ((SelectDeliveryOnMapViewModel)onMap.BindingContext).SelectDeliveryOnMapCommand.Execute();
                // A point picked on the map has no landmark, so PK_LandmarkID returns to null and
                // the radius becomes 100.
                await Until(() => modify.SelectedLocation?.PK_LandmarkID == null);
                Assert.Equal(21.01, modify.SelectedLocation.Lat, 0.0001);
                Assert.Equal(100, modify.SelectedLocation.Radius);
            }
            finally
            {
                // This class is not IDisposable, so a new DeliveryExpenseTests is disposed just to
                // clear the variables OpenAddAsync set.
                new DeliveryExpenseTests().Dispose();
            }
        }
    }
}
