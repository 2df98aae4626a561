/*
 * Drives the signed-in app through its alert screens the way a user would, by executing view-model
 * commands and, once, by firing a tap gesture, and checks both what the view models then hold and
 * what the alert service reports afterwards. Each test signs in afresh through
 * VehicleOnlineTests.SignInAsync, then waits with AppHost.Until for a page or a value instead of
 * assuming that a command has finished. Shown and ShownAsync read the visible page on the UI
 * thread, so a test never reads the page tree while that thread is changing it. The expected
 * counts, names, plates and IDs are the ones the demo account's data gives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApiServer;
using BriviRel.Core;
using BriviRel.Core.Resources;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using BriviRel.Entities;
using BriviRel.Service;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Tests
{
    /// <summary>The alerts: the list opened from the title bar, an alert's detail and handling, the rules for receiving them.</summary>
    public class AlertTests
    {
        /// <summary>Signs the user in on the sign-in page, as the app is used, and gives the main page's account tab.</summary>
        private static async Task<(Application App, AccountViewModel Account)> SignInAsync(string userName, string password)
        {
            var (app, _) = await VehicleOnlineTests.SignInAsync(userName, password);
            // The account view model comes from the single AccountPage tab of the main page;
            // Single throws if that tab is missing or appears twice.
            return (app, (AccountViewModel)((MainPage)app.MainPage).Children.OfType<AccountPage>().Single().BindingContext);
        }

        /// <summary>The page the user sees: the top popup, else the page shown.</summary>
        private static Page Shown(Application app) => HeadlessPlatform.Invoke(() => PopupNavigation.Instance.PopupStack.LastOrDefault() ?? AppHost.Shown(app));

        /// <summary>Waits for the page shown to be a T and gives its view model.</summary>
        private static async Task<TViewModel> ShownAsync<TPage, TViewModel>(Application app) where TPage : Page
        {
            // Several commands navigate only after an await, so the test polls for the page type
            // instead of reading the page straight after Execute.
            await AppHost.Until(() => Shown(app) is TPage, 2000);
            return HeadlessPlatform.Invoke(() => (TViewModel)Shown(app).BindingContext);
        }

        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 3000);

        /// <summary>Opens the alerts from the title bar and shows those of the last five hours.</summary>
        private static async Task<AlertOnlineViewModel> SearchAlertsAsync(Application app, AccountViewModel account)
        {
            account.PushToAleartPageCommand.Execute(null);
            var alerts = await ShownAsync<AlertOnlinePage, AlertOnlineViewModel>(app);
            // Waiting for the first load to finish before capturing ListAlert means the later
            // check can't be met by that first load ending late.
            await Until(() => !alerts.IsBusy);
            var shown = alerts.ListAlert;
            alerts.FromDate = DateTime.Now.AddHours(-5);
            alerts.ToDate = DateTime.Now;
            alerts.SearchCommand.Execute(null);
            // This relies on a search assigning a new collection: if the same collection were
            // refilled, the reference check would never pass and the wait would time out.
            await Until(() => alerts.ListAlert != shown && !alerts.IsBusy);
            return alerts;
        }

        [Fact]
        public async Task TheTitleBarOpensTheAlertsWhichLoadMoreAreReadAndFilterByTypeAndVehicle()
        {
            var (app, account) = await SignInAsync("demo", "Fleet@2024");
            // Seeding the badge count with 5 lets the read steps show their effect: reading one
            // alert brings it to 4 and reading all brings it to 0.
            GlobalResources.Current.TotalAlert = 5;

            var alerts = await SearchAlertsAsync(app, account);
            // The first page holds 20 alerts, newest first; loading more adds 5, for 25.
            Assert.Equal(20, alerts.ListAlert.Count);
            Assert.Equal(alerts.ListAlert.OrderByDescending(x => x.StartTime), alerts.ListAlert);
            alerts.LoadMoreItemsCommand.Execute(null);
            await Until(() => alerts.ListAlert.Count == 25);

            alerts.PushAlerTypeComboboxCommand.Execute(null);
            var types = await ShownAsync<SelectAlertTypePage, SelectAlertTypePageViewModel>(app);
            await Until(() => types.ListAlerts.Count == 7);
            // The tap arguments are built by hand around the chosen item, so the command runs as
            // it would when the list reports a tap.
            types.SelectAlertTypeCommand.Execute(new ItemTappedEventArgs(types.ListAlerts.Single(x => x.Name == "Quá tốc độ")));
            await Until(() => alerts.SelectedAlertType?.Name == "Quá tốc độ");
            alerts.SearchCommand.Execute(null);
            await Until(() => alerts.ListAlert.Count == 5);
            Assert.All(alerts.ListAlert, x => Assert.Equal("Quá tốc độ", x.AlertName));

            // The unread alert is picked from the filtered list, so reading it lowers the badge
            // count set above.
            var unread = alerts.ListAlert.First(x => !x.IsRead);
            var list = Shown(app).Descendants().OfType<Syncfusion.ListView.XForms.SfListView>().Single();
            // Each row's right swipe item holds one view bound to its alert; the second Frame in
            // that view carries the tap recognizer that is fired here, which reaches the command
            // through the page's bindings.
            var read = list.Descendants().OfType<SwipeView>().Select(x => x.RightItems.OfType<SwipeItemView>().Single().Content)
                .Single(x => x.BindingContext == unread).Descendants().OfType<Frame>().ElementAt(1);
            read.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(read);
            await Until(() => unread.IsRead && GlobalResources.Current.TotalAlert == 4);

            alerts.ReadAllCommand.Execute(null);
            await Until(() => GlobalResources.Current.TotalAlert == 0);
            Assert.All(alerts.ListAlert, x => Assert.True(x.IsRead));

            // The type filter stays set while a vehicle is chosen, so the next search filters by
            // both and finds one alert.
            alerts.SelectVehicleCommand.Execute(null);
            var vehicles = await ShownAsync<AlertFilterSelectVehiclePage, AlertFilterSelectVehicleViewModel>(app);
            await Until(() => vehicles.ListVehicle.Count == 6);
            vehicles.TapListVehicleCommand.Execute(new ItemTappedEventArgs(vehicles.ListVehicle.Single(x => x.PrivateCode == "TAI-01")));
            await Until(() => alerts.SelectedVehicle?.VehiclePlate == "29C-123.45");
            alerts.SearchCommand.Execute(null);
            await Until(() => alerts.ListAlert.Count == 1);
            // In the demo data the vehicle coded TAI-01 has the plate 29C-123.45 and the ID 1001.
            Assert.Equal(1001, alerts.ListAlert[0].FK_VehicleID);
        }

        [Fact]
        public async Task AnAlertOpensInDetailAndItsHandlingIsKeptByTheServer()
        {
            var (app, account) = await SignInAsync("demo", "Fleet@2024");
            var alerts = await SearchAlertsAsync(app, account);
            // An alert that has not been handled yet is chosen, so the processed flag checked
            // later can only come from this test's save.
            var speeding = alerts.ListAlert.First(x => x.AlertName == "Quá tốc độ" && !x.IsProcessed);

            alerts.PushAlertDetailCommand.Execute(new ItemTappedEventArgs(speeding));
            var detail = await ShownAsync<AlertDetailPage, AlertDetailViewModel>(app);
            // A set pin shows that the detail and its map position have loaded; "1/2" is the
            // selected pin's position among the two the detail holds.
            await Until(() => detail.SelectedPin != null);
            Assert.Equal(speeding.Content, detail.AlertDetail.Content);
            Assert.Equal("1/2", detail.SelectedIndexString);
            Assert.True(detail.IsShowMap);
            Assert.EndsWith("Hà Nội", detail.SelectedPin.Address);

            detail.HandleAlertCommand.Execute();
            var handling = await ShownAsync<AlertHandlingPage, AlertHandlingViewModel>(app);
            // With empty content, saving only marks the field as not valid and the handling page
            // stays, so the second save is the one that is sent.
            handling.SaveCommand.Execute(null);
            Assert.True(handling.HandlingContent.IsNotValid);
            handling.HandlingContent.Value = "Đã gọi lái xe giảm tốc độ";
            handling.SaveCommand.Execute(null);

            await ShownAsync<AlertOnlinePage, AlertOnlineViewModel>(app);
            await Until(() => alerts.ListAlert.Any(x => x.PK_AlertDetailID == speeding.PK_AlertDetailID && x.IsProcessed));
            // Reading the alert back through the service checks what the server kept, not just the
            // row the list shows.
            var kept = await PrismApplicationBase.Current.Container.Resolve<IAlertService>().GetAlertDetail((int)speeding.PK_AlertDetailID, 101, 4201);
            Assert.Equal("Đã gọi lái xe giảm tốc độ", kept.ProcessContent);
        }

        [Fact]
        public async Task AnAiCameraAlertOpensWithWhatTheCameraCounted()
        {
            var (app, account) = await SignInAsync("demo", "Fleet@2024");
            var alerts = await SearchAlertsAsync(app, account);

            // Single requires exactly one masked-camera alert in the searched range; tapping it
            // opens the mask detail page and not the usual detail page.
            alerts.PushAlertDetailCommand.Execute(new ItemTappedEventArgs(alerts.ListAlert.Single(x => x.IsMaskAlert)));
            var mask = await ShownAsync<AlertMaskDetailPage, AlertMaskDetailViewModel>(app);
            // A non-null image marks the end of the detail load, and the model is only read after
            // that.
            await Until(() => mask.SourceImage != null);
            Assert.Equal("29B-111.22", mask.AlertMaskModel.VehiclePlate);
            Assert.Equal(3, mask.AlertMaskModel.CountUserNotMask);
            Assert.Equal((23, 29), (mask.AlertMaskModel.PersonCount, mask.AlertMaskModel.Seat));
            Assert.Equal("Hoàng Mai, Hà Nội", mask.AlertMaskModel.CurrentAddress);
        }

        [Fact]
        public async Task TheMenusAlertSettingsListTheUsersRulesFilterThemAndDeleteOne()
        {
            var (app, account) = await SignInAsync("demo", "Fleet@2024");
            await AppHost.OpenMenuItemAsync(app, "AlertSettingListingPage");
            var settings = await ShownAsync<AlertSettingListingPage, AlertSettingListingViewModel>(app);
            // The demo user has two rules; rule 1 receives in the ranges 07H-09H and 17H-18H.
            await Until(() => settings.ListUserAlertConfig.Count == 2);
            Assert.Equal(new[] { "07H-09H", "17H-18H" }, settings.ListUserAlertConfig.Single(x => x.Id == 1).ListReceiveTimes);

            settings.OpenFilterTimeCommand.Execute(null);
            var times = await ShownAsync<AlertFilterSelectTimePage, AlertFilterSelectTimeViewModel>(app);
            times.TapSelectTimeCommand.Execute(new ItemTappedEventArgs(times.ListTime.Single(x => x.Value == "08")));
            // Choosing the value "08" shows "08H"; only rule 1's ranges contain that hour, so the
            // reload leaves one rule.
            await Until(() => settings.SelectedTimeName == "08H");
            settings.LoadDataCommand.Execute(null);
            await Until(() => settings.ListUserAlertConfig.Count == 1);
            Assert.Equal(1, settings.ListUserAlertConfig[0].Id);

            settings.OpenFilterTimeCommand.Execute(null);
            times = await ShownAsync<AlertFilterSelectTimePage, AlertFilterSelectTimeViewModel>(app);
            // The time filter is cleared before the type is chosen, as filters add up and rule 2
            // would otherwise stay hidden.
            times.ClearTimeFilter.Execute(null);
            await Until(() => settings.SelectedTimeName == "");
            settings.OpenFilterAlertTypeCommand.Execute(null);
            var types = await ShownAsync<AlertFilterSelectTypePage, AlertFilterSelectTypeViewModel>(app);
            await Until(() => types.AlertList.Count == 7);
            types.TapListAlertCommand.Execute(new ItemTappedEventArgs(types.AlertList.Single(x => x.AlertName == "Vào vùng cấm")));
            await Until(() => settings.SelectedAlertTypeName == "Vào vùng cấm");
            settings.LoadDataCommand.Execute(null);
            await Until(() => settings.ListUserAlertConfig.Count == 1 && settings.ListUserAlertConfig[0].Id == 2);

            settings.OpenFilterVehicleCommand.Execute(null);
            var vehicles = await ShownAsync<AlertFilterSelectVehiclePage, AlertFilterSelectVehicleViewModel>(app);
            await Until(() => vehicles.ListVehicle.Count == 6);
            vehicles.TapListVehicleCommand.Execute(new ItemTappedEventArgs(vehicles.ListVehicle.Single(x => x.PrivateCode == "TAI-01")));
            // Together with the type filter, TAI-01 matches no rule, so the list becomes empty;
            // KHACH-01 then brings back rule 2.
            await Until(() => settings.SelectedVehicleName == "TAI-01");
            settings.LoadDataCommand.Execute(null);
            await Until(() => !settings.IsExistData);
            settings.OpenFilterVehicleCommand.Execute(null);
            vehicles = await ShownAsync<AlertFilterSelectVehiclePage, AlertFilterSelectVehicleViewModel>(app);
            await Until(() => vehicles.ListVehicle.Count == 6);
            vehicles.TapListVehicleCommand.Execute(new ItemTappedEventArgs(vehicles.ListVehicle.Single(x => x.PrivateCode == "KHACH-01")));
            await Until(() => settings.SelectedVehicleName == "KHACH-01");
            settings.LoadDataCommand.Execute(null);
            await Until(() => settings.ListUserAlertConfig.Count == 1 && settings.ListUserAlertConfig[0].Id == 2);

            // Deleting the one remaining row removes rule 2 on the server, and the check below
            // reads the server to confirm that only rule 1 is left.
            settings.RowTappedDeleteCommand.Execute(settings.ListUserAlertConfig[0]);
            await Until(() => !settings.IsExistData);
            var kept = await PrismApplicationBase.Current.Container.Resolve<IAlertService>().GetAllAlertUserConfigurations(StaticSettings.User.UserId);
            Assert.Equal(1, kept.Single().Id);
        }

        [Fact]
        public async Task ANewRuleIsMadeInThreeStepsAndKeptByTheServer()
        {
            var (app, account) = await SignInAsync("demo", "Fleet@2024");
            await AppHost.OpenMenuItemAsync(app, "AlertSettingListingPage");
            var settings = await ShownAsync<AlertSettingListingPage, AlertSettingListingViewModel>(app);
            await Until(() => settings.ListUserAlertConfig.Count == 2);

            settings.AddNewCommand.Execute(null);
            var types = await ShownAsync<AlertConfigSettingPage, AlertConfigSettingViewModel>(app);
            await Until(() => types.ListAlertCompanyConfig.Count == 6);
            // The search text leaves one alert type, which Single then taps; it throws if the
            // search kept more or none.
            types.SearchAlertCommand.Execute(new TextChangedEventArgs(null, "tín hiệu"));
            types.TapListAlertCompanyCommand.Execute(new ItemTappedEventArgs(types.ListAlertCompanyConfig.Single()));
            types.GoToSelectVehicle.Execute(null);

            var vehicles = await ShownAsync<AlertVehicleSettingPage, AlertVehicleSettingViewModel>(app);
            // The vehicles appear sorted by private code before any search.
            Assert.Equal(new[] { "CON-01", "KHACH-01", "KHACH-02", "TAI-01", "TAI-02" }, vehicles.ListVehicle.Select(x => x.PrivateCode));
            vehicles.SearchVehicleCommand.Execute(new TextChangedEventArgs(null, "tai"));
            // Select-all picks only the vehicles the "tai" search kept, the two TAI vehicles,
            // which the server later stores as IDs 1001 and 1002.
            vehicles.SelectedAllVehicleCommand.Execute(null);
            vehicles.TapVehicle.Execute(null);

            var times = await ShownAsync<AlertTimeSettingPage, AlertTimeSettingPageViewModel>(app);
            // ListTime is indexed by hour, so items 7 and 8 are stored as "07,08".
            times.SelectedTimeList.Add(times.ListTime[7]);
            times.SelectedTimeList.Add(times.ListTime[8]);
            times.SendConfigCommand.Execute(null);

            await Until(() => settings.ListUserAlertConfig.Count == 3);
            // The new rule gets ID 4 on the server and the user's list grows from two rules to
            // three.
            var kept = (await PrismApplicationBase.Current.Container.Resolve<IAlertService>().GetAllAlertUserConfigurations(StaticSettings.User.UserId)).Single(x => x.Id == 4);
            Assert.Equal(("3", "1001,1002", "07,08"), (kept.AlertTypeIDs, kept.VehicleIDs, kept.ReceiveTimes));
        }

        [Fact]
        public async Task ARuleNeedsTypesAndVehiclesAndMayNotRepeatAVehiclesAlertAtAnHour()
        {
            var (app, account) = await SignInAsync("demo", "Fleet@2024");
            await AppHost.OpenMenuItemAsync(app, "AlertSettingListingPage");
            var settings = await ShownAsync<AlertSettingListingPage, AlertSettingListingViewModel>(app);
            await Until(() => settings.ListUserAlertConfig.Count == 2);
            settings.AddNewCommand.Execute(null);
            var types = await ShownAsync<AlertConfigSettingPage, AlertConfigSettingViewModel>(app);
            await Until(() => types.ListAlertCompanyConfig.Count == 6);

            types.GoToSelectVehicle.Execute(null);
            // Going on without a selected type must leave the page where it is; the short delay
            // gives a navigation that should not happen time to show up before the check.
            await Task.Delay(100);
            Assert.IsType<AlertConfigSettingPage>(Shown(app));
            types.TapListAlertCompanyCommand.Execute(new ItemTappedEventArgs(types.ListAlertCompanyConfig.Single(x => x.AlertName == "Quá tốc độ")));
            types.GoToSelectVehicle.Execute(null);
            var vehicles = await ShownAsync<AlertVehicleSettingPage, AlertVehicleSettingViewModel>(app);
            vehicles.TapVehicle.Execute(null);
            await Task.Delay(100);
            Assert.IsType<AlertVehicleSettingPage>(Shown(app));
            vehicles.TapListVehicleCommand.Execute(new ItemTappedEventArgs(vehicles.ListVehicle.Single(x => x.PrivateCode == "TAI-01")));
            vehicles.TapVehicle.Execute(null);

            var times = await ShownAsync<AlertTimeSettingPage, AlertTimeSettingPageViewModel>(app);
            // Hour 8 for TAI-01 with the speeding type repeats an existing rule, so the save
            // returns duplicates: one row naming the plate and a last row flagged as such.
            times.SelectedTimeList.Add(times.ListTime[8]);
            times.SendConfigCommand.Execute(null);
            await Until(() => times.DuplicatedList.Count == 2);
            Assert.Contains("29C-123.45", times.DuplicatedList[0].ErrorDetail);
            Assert.True(times.DuplicatedList[1].IsLastRow);
            Assert.IsType<AlertTimeSettingPage>(Shown(app));
            // Nothing is saved when duplicates are found, so the server still holds only the
            // user's two rules.
            Assert.Equal(2, (await PrismApplicationBase.Current.Container.Resolve<IAlertService>().GetAllAlertUserConfigurations(StaticSettings.User.UserId)).Count);
        }

        [Fact]
        public async Task AlertsAreNotSearchedFromAStartAfterTheirEnd()
        {
            var (app, account) = await SignInAsync("demo", "Fleet@2024");
            var alerts = await SearchAlertsAsync(app, account);
            var shown = alerts.ListAlert;

            // A start one minute after the end must be rejected before any request goes out.
            alerts.FromDate = alerts.ToDate.AddMinutes(1);
            alerts.SearchCommand.Execute(null);

            // The checks run right after Execute with no wait, so the rejection and its dialog
            // must happen synchronously; the list keeps its old instance and IsBusy is never set.
            Assert.Same(shown, alerts.ListAlert);
            Assert.False(alerts.IsBusy);
            // The headless platform records each alert as "title: message", and this rejection
            // shows its resource message under the title "Info".
            Assert.Equal("Info: " + MobileResource.Get("Common_Message_ErrorFromDateBiggerToDate"), HeadlessPlatform.Shown.Last());
        }
    }
}
