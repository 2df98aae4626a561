/*
 * Covers what is reached from the account tab and the title bar after sign-in: the company lookup
 * and switch, the SOS page and the settings page. Each test signs in through VehicleOnlineTests,
 * runs a command of AccountViewModel or of the tab's title bar, and waits for the shown binding
 * context. It then drives that view model and checks the outcome in static state (Settings,
 * StaticSettings, MobileUserSettingHelper), in HeadlessPlatform.Shown, or by asking the app's
 * services or the test API over HTTP.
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
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Entities.RequestEntity.Alert;
using BriviRel.Service;
using Prism;
using Prism.Ioc;
using Prism.Navigation.TabbedPages;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Tests
{
    /// <summary>Area 3: the company switch, the SOS signal and the settings, reached from the title bar after sign-in.</summary>
    public class CompanyTests
    {
        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 10000);

        /// <summary>
        /// The main page's tabs must hold exactly one AccountPage, or Single fails.
        /// </summary>
        private static AccountViewModel Account(Application app) =>
            (AccountViewModel)((MainPage)app.MainPage).Children.OfType<AccountPage>().Single().BindingContext;

        /// <summary>Signs in and opens the title bar's page, as the user taps its button.</summary>
        private static async Task<(Application App, T ViewModel)> OpenAsync<T>(Func<AccountViewModel, System.Windows.Input.ICommand> button)
        {
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            button(Account(app)).Execute(null);
            await Until(() => AppHost.Shown(app).BindingContext is T);
            return (app, (T)AppHost.Shown(app).BindingContext);
        }

        /// <summary>Searches the companies as the user does, until the list shows them.</summary>
        private static async Task<CompanyLookUpKeywordViewModel> SearchAsync(Application app, string keyword = null)
        {
            var lookUp = (CompanyLookUpKeywordViewModel)AppHost.Shown(app).BindingContext;
            // The list is cleared first, so the wait below cannot pass on the previous search's
            // rows.
            lookUp.ListCompany.Clear();
            lookUp.SearchKeyword = keyword;
            lookUp.SearchCommand.Execute(null);
            // && binds tighter than ||, so the wait ends when rows arrive, or when the search has
            // finished and found no company.
            await Until(() => lookUp.ListCompany.Count > 0 || !lookUp.IsBusy && !lookUp.HasCompany);
            return lookUp;
        }

        [Fact]
        public async Task PickingAnotherCompanyLoadsItsVehiclesAndGoesBack()
        {
            var (app, lookUp) = await OpenAsync<CompanyLookUpKeywordViewModel>(x => x.SelectCompanyCommand);
            int published = 0;
            // Records the id the switch publishes; it stays 0 if nothing is published.
            lookUp.EventAggregator.GetEvent<SelectedCompanyEvent>().Subscribe(x => published = x);
            await SearchAsync(app);

            lookUp.TapCommand.Execute(new ItemTappedEventArgs(lookUp.ListCompany.Single(x => x.FK_CompanyID == 102)));
            // Waits for both the published id and the lookup's modal closing.
            await Until(() => published == 102 && app.MainPage.Navigation.ModalStack.Count == 0);

            // After the switch the current company, its online vehicles, the address flag and the
            // camera packages all belong to company 102.
            Assert.Equal(102, Settings.CurrentCompany.FK_CompanyID);
            Assert.Equal(new long[] { 2001 }, StaticSettings.ListVehicleOnline.Select(x => x.VehicleId));
            Assert.False(CompanyConfigurationHelper.VehicleOnlineAddressEnabled);
            Assert.Equal(new[] { "51C-246.80_C" }, StaticSettings.ListBACameraPackage.Select(x => x.VehiclePlate));
            Assert.IsType<MainPage>(AppHost.Shown(app));

            // The hub now sends the new company's vehicles, once the app has joined it (the switch does not wait for that).
            VehicleOnline received = null;
            // Subscribing before the first post means no report can be missed.
            lookUp.EventAggregator.GetEvent<ReceiveSendCarEvent>().Subscribe(x => received = x);
            using var client = new HttpClient();
            // Posts the position up to ten times, half a second apart, because the hub join
            // happens after the switch; the loop stops once an event carries vehicle 2001, so it
            // waits about five seconds at most.
            for (var i = 0; i < 10 && received?.VehicleId != 2001; i++)
            {
                // The base URL comes from the environment and is joined by plain concatenation, so
                // it must end with a slash.
                var report = await client.PostAsJsonAsync(Environment.GetEnvironmentVariable("BRIVIREL_API_URL") + "api/vehicleonline/position", new { VehicleId = 2001, Lat = 10.78, Lng = 106.7, Velocity = 40, State = 1 });
                report.EnsureSuccessStatusCode();
                await Task.Delay(500);
            }
            // received stays null if no event came, which fails this assertion.
            Assert.Equal(2001, received?.VehicleId);
        }

        /// <summary>Taps the title bar's button (of the tab shown) that runs the command, as the user does.</summary>
        private static void TapTitleBar(Application app, Func<ViewModelBase, System.Windows.Input.ICommand> command)
        {
            var tab = ((MainPage)app.MainPage).CurrentPage;
            var tapped = command((ViewModelBase)tab.BindingContext);
            // Looks in the tab's title bar for the visible view whose tap recognizer holds that
            // very command instance; Single fails if none or several match.
            var button = tab.Descendants().OfType<Core.Views.PartialView.TitleBarView>().Single().Descendants().OfType<View>()
                .Single(x => x.IsVisible && x.GestureRecognizers.OfType<TapGestureRecognizer>().Any(t => t.Command == tapped));
            // SendTapped fires the recognizer as a real tap would, so the view's binding is
            // exercised, not only the command.
            button.GestureRecognizers.OfType<TapGestureRecognizer>().Single(t => t.Command == tapped).SendTapped(button);
        }

        [Fact]
        public async Task APartnersUserSwitchesCompanyFromTheTitleBarAndOpensTheMenusCompanyAndSupportFeeItems()
        {
            // Signs in as a different user, whose lookup shows more companies.
            var (app, _) = await VehicleOnlineTests.SignInAsync("partner", "Partner@2024");

            TapTitleBar(app, x => x.SelectCompanyCommand);
            await Until(() => AppHost.Shown(app).BindingContext is CompanyLookUpKeywordViewModel);
            var lookUp = await SearchAsync(app);
            // This user sees three companies; the order is not checked.
            Assert.Equal(new[] { 100, 101, 102 }, lookUp.ListCompany.Select(x => x.FK_CompanyID).OrderBy(x => x));
            lookUp.TapCommand.Execute(new ItemTappedEventArgs(lookUp.ListCompany.Single(x => x.FK_CompanyID == 101)));
            // Waits for both the new current company and the modal closing.
            await Until(() => Settings.CurrentCompany?.FK_CompanyID == 101 && app.MainPage.Navigation.ModalStack.Count == 0);
            Assert.Contains(StaticSettings.ListVehicleOnline, x => x.VehicleId == 1001);

            // Each menu key must open its own page type; popping the modal without animation
            // returns to the main page before the next key is tried.
            foreach (var (key, shown) in new[] { ("CompanyLookUpKeyword", typeof(CompanyLookUpKeyword)), ("SupportFeePage", typeof(SupportFeePage)) })
            {
                await AppHost.OpenMenuItemAsync(app, key);
                await Until(() => AppHost.Shown(app).GetType() == shown);
                await app.MainPage.Navigation.PopModalAsync(false);
            }
        }

        [Fact]
        public async Task TheSearchMatchesAUserOrACompanyNameAndNestsTheCompaniesUnderTheirParent()
        {
            var (app, lookUp) = await OpenAsync<CompanyLookUpKeywordViewModel>(x => x.SelectCompanyCommand);

            await SearchAsync(app);
            // With no keyword both companies are listed, the child after its parent with a "- "
            // prefix.
            Assert.Equal(new[] { "Vận tải Minh An", "- Giao nhận Hòa Bình" }, lookUp.ListCompany.Select(x => x.CompanyName));
            await SearchAsync(app, "demo");
            // Under the default search type "demo" matches a user, which finds company 101.
            Assert.Equal(new[] { 101 }, lookUp.ListCompany.Select(x => x.FK_CompanyID));
            await SearchAsync(app, "hòa");
            // "hòa" matches nothing under the default type, so HasCompany is false.
            Assert.False(lookUp.HasCompany);

            // The search type is chosen on the combobox page, as the user does.
            lookUp.OpenFilterTypeCommand.Execute(null);
            await Until(() => AppHost.Shown(app).BindingContext is ComboboxSingleSelectViewModel);
            var picker = (ComboboxSingleSelectViewModel)AppHost.Shown(app).BindingContext;
            // Key is cast to int so it can be compared with the enum value.
            picker.SelectedValueCommand.Execute(new ItemTappedEventArgs(picker.DataSearch.Single(x => (int)x.Key == (int)CompanySearchTypes.CompanyName)));
            // The filter name changes only after the picker hands its choice back, so it is
            // awaited.
            await Until(() => lookUp.SelectedFilterTypeName == MobileResource.Get("CompanySearchTypes_CompanyName"));
            await SearchAsync(app, "hòa");
            // Under the company-name type the same keyword now finds company 102.
            Assert.Equal(new[] { 102 }, lookUp.ListCompany.Select(x => x.FK_CompanyID));
        }

        [Fact]
        public async Task PickingTheCurrentCompanyAgainReloadsNothing()
        {
            var (app, lookUp) = await OpenAsync<CompanyLookUpKeywordViewModel>(x => x.SelectCompanyCommand);
            await SearchAsync(app);
            // The first switch makes 102 the current company.
            lookUp.TapCommand.Execute(new ItemTappedEventArgs(lookUp.ListCompany.Single(x => x.FK_CompanyID == 102)));
            await Until(() => app.MainPage.Navigation.ModalStack.Count == 0);
            var published = false;
            // The subscription comes after the first switch, so only the second pick can set the
            // flag.
            lookUp.EventAggregator.GetEvent<SelectedCompanyEvent>().Subscribe(_ => published = true);
            // Set to null so that any reload of the vehicles would show.
            StaticSettings.ListVehicleOnline = null;

            Account(app).SelectCompanyCommand.Execute(null);
            await Until(() => AppHost.Shown(app).BindingContext is CompanyLookUpKeywordViewModel);
            var again = await SearchAsync(app);
            // IsSelected marks the current company; Single fails unless exactly one row has it.
            var current = again.ListCompany.Single(x => x.IsSelected);
            Assert.Equal(102, current.FK_CompanyID);
            again.TapCommand.Execute(new ItemTappedEventArgs(current));
            await Until(() => app.MainPage.Navigation.ModalStack.Count == 0);

            // Neither the event nor a vehicle reload happened for the repeated pick.
            Assert.False(published);
            Assert.Null(StaticSettings.ListVehicleOnline);
        }

        [Fact]
        public async Task SOSSendsAnAlertOfThePickedVehicle()
        {
            var (app, sos) = await OpenAsync<SOSViewModel>(x => x.PushToSOSPageCommand);
            // Lists the company's five vehicles; the order is not checked.
            Assert.Equal(new long[] { 1001, 1002, 1003, 1004, 1005 }, sos.ListVehicle.Select(x => x.VehicleId).OrderBy(x => x));

            sos.TapListVehicleCommand.Execute(new ItemTappedEventArgs(sos.ListVehicle.Single(x => x.VehicleId == 1002)));
            // Answers the send confirmation in advance.
            HeadlessPlatform.Answers.Enqueue(true);
            sos.SendSOSCommand.Execute(null);
            // The SOS page closes once the alert is sent.
            await Until(() => app.MainPage.Navigation.ModalStack.Count == 0);

            // Asks for the company's alerts within a minute either side of now, first page of
            // five.
            var alerts = await PrismApplicationBase.Current.Container.Resolve<IAlertService>().GetAlertOnline(new AlertOnlineRequest
            {
                CompanyID = 101, FromDate = DateTime.Now.AddMinutes(-1), ToDate = DateTime.Now.AddMinutes(1), PageIndex = 1, PageSize = 5
            });
            // Exactly one alert, for the picked vehicle and named SOS.
            Assert.Equal((1002L, "SOS"), (alerts.Single().FK_VehicleID, alerts.Single().AlertName));
            Assert.Contains(HeadlessPlatform.Shown, x => x.Contains(MobileResource.SOS_Message_Send_SOS_Success));
        }

        [Fact]
        public async Task SOSNeedsOnePickedVehicleAndItsSearchMatchesPlateOrCode()
        {
            var (app, sos) = await OpenAsync<SOSViewModel>(x => x.PushToSOSPageCommand);
            var row = sos.ListVehicle.Single(x => x.VehicleId == 1002);
            sos.TapListVehicleCommand.Execute(new ItemTappedEventArgs(row));
            // A second tap on the same row unticks it, so no vehicle is picked.
            sos.TapListVehicleCommand.Execute(new ItemTappedEventArgs(row));

            sos.SendSOSCommand.Execute(null);
            await Until(() => HeadlessPlatform.Shown.Any(x => x.Contains(MobileResource.SOS_Message_Select_Vehicle)));
            // With no vehicle picked the message is shown and the page stays open.
            Assert.IsType<SOSPage>(AppHost.Shown(app));

            sos.SearchVehicleCommand.Execute(new TextChangedEventArgs("", "khach"));
            // "khach" matches two vehicles.
            await Until(() => sos.ListVehicle.Count == 2);
            Assert.Equal(new long[] { 1003, 1004 }, sos.ListVehicle.Select(x => x.VehicleId).OrderBy(x => x));
        }

        /// <summary>Signs in and opens the settings from the account tab's menu.</summary>
        private static async Task<(Application App, SettingsViewModel Settings)> OpenSettingsAsync(bool keepSettings = false)
        {
            // keepSettings is passed through so a caller can sign in again without clearing the
            // stored settings.
            var (app, _) = await VehicleOnlineTests.SignInAsync(keepSettings: keepSettings);
            var account = Account(app);
            // The settings item is found by its URL ending; Single fails if none or several match.
            account.NavigateCommand.Execute(new ItemTappedEventArgs(account.MenuItems.Single(x => x.Url.EndsWith("/SettingsPage"))));
            await Until(() => AppHost.Shown(app).BindingContext is SettingsViewModel);
            return (app, (SettingsViewModel)AppHost.Shown(app).BindingContext);
        }

        [Fact]
        public async Task TheClusterSettingIsSavedAndTheMapTabFollowsIt()
        {
            try
            {
                var (app, settings) = await OpenSettingsAsync();
                // The page holds a single setting, the cluster one.
                Assert.Equal(MobileResource.Settings_Label_EnableShowCluster, settings.MobileUserSettings.Single().Display);

                settings.MobileUserSettings.Single().Value = true;
                // The new value is saved after the assignment, so the helper's flag is awaited.
                await Until(() => MobileUserSettingHelper.EnableShowCluster);
                // Reopening the main page rebuilds its tabs from the saved setting.
                await AppHost.OpenMainPageAsync();

                // Exactly one OnlinePage tab follows from the setting.
                Assert.Single(((MainPage)app.MainPage).Children.OfType<OnlinePage>());
            }
            finally
            {
                // The flag is static and outlives this test, so it is put back even when an
                // assertion fails.
                MobileUserSettingHelper.EnableShowCluster = false;
            }
        }

        [Fact]
        public async Task TheDefaultOnlineTimeIsKeptAcrossAStartAndIsTheRouteTabsSpan()
        {
            var (app, settings) = await OpenSettingsAsync();
            var group = AppHost.Shown(app).Descendants().OfType<Syncfusion.XForms.Buttons.SfRadioGroup>().Single();
            // The time choices stay hidden until the setting is enabled.
            Assert.False(group.IsVisible);

            settings.IsEnableRouteSettingTime = true;
            // Visibility follows the flag at once, with no wait needed.
            Assert.True(group.IsVisible);
            var choices = group.Children.OfType<Syncfusion.XForms.Buttons.SfRadioButton>().ToList();
            Assert.Equal(new[] { "1h", "2h", "4h", "8h" }, choices.Select(x => x.Text));
            // The first choice, one hour, is checked by default.
            Assert.True(choices[0].IsChecked);
            // KHACH-01 last reported 300 minutes ago: outside the last hour, inside the last eight.
            var route = (RouteViewModel)((MainPage)app.MainPage).Children.OfType<RoutePage>().Single().BindingContext;
            async Task<int> RouteOfKhach01()
            {
                // Clearing Route lets the wait below see only the route loaded for this tab
                // selection.
                route.Route = null;
                await PrismApplicationBase.Current.Container.Resolve<Prism.Navigation.INavigationService>().SelectTabAsync("RoutePage",
                    new Prism.Navigation.NavigationParameters { { "VehicleOnline", StaticSettings.ListVehicleOnline.Single(x => x.VehicleId == 1003) } });
                await Until(() => route.Route != null);
                return route.Route.Count;
            }
            // With one hour the vehicle has no route points; after choosing eight hours it has
            // one.
            Assert.Equal(0, await RouteOfKhach01());
            // SendClicked acts as the user's tap, which also unchecks the first choice.
            choices[3].SendClicked();
            Assert.False(choices[0].IsChecked);
            Assert.Equal(1, await RouteOfKhach01());

            (_, settings) = await OpenSettingsAsync(keepSettings: true);
            // Signing in again with kept settings shows the enabled flag and the eight-hour choice
            // survived a new start.
            Assert.True(settings.IsEnableRouteSettingTime);
            Assert.Equal("8h", settings.RouteSettingTimes.Single(x => x.IsChecked).Name);
        }

        [Fact]
        public async Task TheMyLocationRowAsksForTheLocationPermission()
        {
            var (app, _) = await OpenSettingsAsync();
            // Finds the row whose tap recognizer runs its view model's map-settings command.
            var row = AppHost.Shown(app).Descendants().OfType<Grid>().Single(x => x.GestureRecognizers.OfType<TapGestureRecognizer>().Any(t => t.Command == ((SettingsViewModel)x.BindingContext).PushToSettingMapCommand));

            row.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(row);

            // The tap shows the location-permission popup on top of the popup stack.
            await Until(() => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.LastOrDefault() is Core.Views.Permissions.LocationPermission);
        }

        [Fact]
        public async Task ASettingTheServerRefusesTurnsBack()
        {
            var (_, settings) = await OpenSettingsAsync();
            // A new random user id makes the server refuse the setting's save.
            StaticSettings.User.UserId = Guid.NewGuid();

            settings.MobileUserSettings.Single().Value = true;
            // After the refusal the setting's value goes back to false.
            await Until(() => !settings.MobileUserSettings.Single().Value);

            // The helper's flag was never turned on.
            Assert.False(MobileUserSettingHelper.EnableShowCluster);
        }
    }
}
