/*
 * Drives the transport screens end to end through their view models. Each test signs in, opens a
 * page from the home menu through OpenAsync, runs commands the way taps would, and waits for the
 * shown page or a bound list to change. Waits go through Until, so loads and navigations are
 * polled rather than awaited. Messages the app shows are read back from HeadlessPlatform.Shown
 * with their kind prefix. Answers to confirmation questions are queued in HeadlessPlatform.Answers
 * before the command that asks. One result is also checked through a service resolved from the
 * container.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core.Resources;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using BriviRel.Entities;
using BriviRel.Service;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Tests
{
    /// <summary>Area 10: contracts, driver cards, transport orders, delivery photos, forwarding, opened from the home menu.</summary>
    public class TransportTests
    {
        /// <summary>
        /// Every wait in this class passes the same limit, 10000, to AppHost.Until, so a condition
        /// that never holds fails the test instead of hanging it.
        /// </summary>
        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 10000);

        /// <summary>Signs "demo" in on the sign-in page, then opens the page as the user does: the list tab's title bar opens the home menu, whose item of the key is chosen.</summary>
        private static async Task<(Application App, T ViewModel)> OpenAsync<T>(string menuKey)
        {
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            // The cast assumes that signing in leaves MainPage shown with the vehicle list tab
            // current; any other current page makes this line throw.
            var list = (GroupListVehicleViewModel)((MainPage)app.MainPage).CurrentPage.BindingContext;
            list.PushMenuItemLookUpPageCommand.Execute(null);
            // The menu's items arrive after the page appears, so the wait needs both the menu view
            // model and a non-empty list before an item can be picked.
            await Until(() => AppHost.Shown(app).BindingContext is MenuItemLookUpViewModel menu && menu.ListMenuItems.Any());
            // Single throws unless exactly one item has the key, so a missing or doubled menu key
            // fails here rather than later.
            var items = ((MenuItemLookUpViewModel)AppHost.Shown(app).BindingContext).ListMenuItems;
            ((MenuItemLookUpViewModel)AppHost.Shown(app).BindingContext).SelectMenuItemCommand.Execute(new ItemTappedEventArgs(items.Single(x => x.MenuKey == menuKey)));
            // Navigation after the tap is asynchronous, so the wait is on the new page's view
            // model type rather than on the command returning.
            await Until(() => AppHost.Shown(app).BindingContext is T);
            return (app, Shown<T>(app));
        }

        /// <summary>
        /// Fails the test unless the shown page's binding context is a T, and otherwise gives it
        /// back typed.
        /// </summary>
        private static T Shown<T>(Application app) => Assert.IsType<T>(AppHost.Shown(app).BindingContext);

        [Fact]
        public async Task ContractsOfTheMonthListAndAnEarlierStartBringsOlderOnesAndATapShowsTheTerms()
        {
            var (app, contracts) = await OpenAsync<ContractViewModel>("ContractPage");
            await Until(() => contracts.ListContract != null);
            // With the default dates only these two contracts are found, in this order; TAI-01
            // stays outside the range until the start moves back.
            Assert.Equal(new[] { "KHACH-02", "KHACH-01" }, contracts.ListContract.Select(x => x.PrivateCode));

            // Moving the start 45 days back keeps the span under the 60-day limit that the next
            // test checks, so the search runs and adds a third, older contract.
            contracts.DateStart = DateTime.Today.AddDays(-45);
            contracts.DateSelectedCommand.Execute(null);
            await Until(() => contracts.ListContract.Count == 3);
            Assert.Equal("TAI-01", contracts.ListContract.Last().PrivateCode);

            contracts.SelectContractCommand.Execute(new ItemTappedEventArgs(contracts.ListContract.First(x => x.PrivateCode == "KHACH-01")));
            // The tap navigates asynchronously, and the detail's data loads after the page
            // appears, hence two separate waits.
            await Until(() => AppHost.Shown(app) is ContractDetailPage);
            var detail = Shown<ContractDetailViewModel>(app);
            await Until(() => detail.ContractDetail != null);
            Assert.Equal("Công ty Du lịch Hồng Hà", detail.ContractDetail.CompanyBModel.CompanyName);
            // The amount is formatted with the current culture's group separators, so the expected
            // text is built the same way instead of written out; under en-US, 1500000 becomes
            // "1,500,000 VNĐ".
            Assert.Equal(string.Format("{0:N0}", 1500000m) + " VNĐ", detail.ContractDetail.ItemCategoriesModel[0].Value);
            Assert.Equal("Hà Nội", detail.ContractDetail.ItemCategoriesModel[1].Value);
        }

        [Fact]
        public async Task ContractsAreNotSearchedOverMoreThanSixtyDaysNorFromAStartAfterToday()
        {
            var (_, contracts) = await OpenAsync<ContractViewModel>("ContractPage");
            await Until(() => contracts.ListContract != null);
            // The list instance is kept so the refusals below can prove it was neither replaced
            // nor reloaded.
            var shown = contracts.ListContract;

            // DateEnd minus 61 days is a 61-day span, one day over the 60 allowed.
            contracts.DateStart = contracts.DateEnd.AddDays(-61);
            contracts.DateSelectedCommand.Execute(null);
            // The expected text fills the same resource with 60 and adds the "Info: " prefix under
            // which the headless platform records an info message.
            var overSixty = "Info: " + string.Format(MobileResource.Common_Message_ErrorOverDateSearch, 60);
            await Until(() => HeadlessPlatform.Shown.LastOrDefault() == overSixty);
            // Assert.Same rather than Equal: a refused search must leave the very same list object
            // in place.
            Assert.Same(shown, contracts.ListContract);

            // A start of tomorrow is refused even though the span is short, because the start lies
            // after today.
            contracts.DateStart = DateTime.Today.AddDays(1);
            contracts.DateSelectedCommand.Execute(null);
            await Until(() => HeadlessPlatform.Shown.LastOrDefault() == "Info: " + MobileResource.Common_Message_ErrorIsNotRuleFromDate);
            Assert.Same(shown, contracts.ListContract);
        }

        [Fact]
        public async Task ContractsAreSearchedByCodeInLowercaseAndARangeWithoutContractsListsNone()
        {
            var (_, contracts) = await OpenAsync<ContractViewModel>("ContractPage");
            await Until(() => contracts.ListContract != null);
            contracts.DateStart = DateTime.Today.AddDays(-45);
            contracts.DateSelectedCommand.Execute(null);
            await Until(() => contracts.ListContract.Count == 3);

            // Only the property is set here, with no command, and the list still narrows; the
            // lowercase "tai" matches the uppercase code TAI-01.
            contracts.SearchedText = "tai";
            await Until(() => contracts.ListContract.Count == 1);
            Assert.Equal("TAI-01", contracts.ListContract.Single().PrivateCode);

            contracts.DateStart = DateTime.Today.AddDays(-30);
            // The ten days from 30 to 20 days ago hold no contract, so the list empties rather
            // than keeping the old rows.
            contracts.DateEnd = DateTime.Today.AddDays(-20);
            contracts.DateSelectedCommand.Execute(null);
            await Until(() => contracts.ListContract.Count == 0);

            // Back on the wider range while "tai" is still typed, TAI-01 alone is listed, so the
            // text filter survives a reload.
            contracts.DateStart = DateTime.Today.AddDays(-45);
            contracts.DateEnd = DateTime.Now;
            contracts.DateSelectedCommand.Execute(null);
            await Until(() => contracts.ListContract.Count == 1);
            Assert.Equal("TAI-01", contracts.ListContract.Single().PrivateCode);
        }

        [Fact]
        public async Task ADriversCardSwipedInAPickedVehicleIsKeptAndListedInTheHistory()
        {
            var (app, swipe) = await OpenAsync<SwipeCardViewModel>("SwipeCardPage");
            // The driver list loads after the page opens; the company's 15 drivers are the same
            // count the driver-list test starts from.
            await Until(() => swipe.ListDriver?.Count == 15);

            swipe.SelectVehicleCommand.Execute(null);
            await Until(() => AppHost.Shown(app) is VehicleLookUp);
            var lookUp = Shown<VehicleLookUpViewModel>(app);
            lookUp.TapListVehicleCommand.Execute(new ItemTappedEventArgs(lookUp.ListVehicle.Single(x => x.PrivateCode == "TAI-02")));
            // Picking returns to the swipe page with TAI-02 selected; its id, 1002, is waited for
            // because the pick completes asynchronously.
            await Until(() => swipe.SelectedVehicle.VehicleId == 1002);

            swipe.SelectDriverCommand.Execute();
            await Until(() => AppHost.Shown(app) is ComboboxPage);
            var drivers = Shown<ComboboxSingleSelectViewModel>(app);
            // Driver entries read "name - license", so the driver is found by that whole text.
            drivers.SelectedValueCommand.Execute(new ItemTappedEventArgs(drivers.DataSearch.Single(x => x.Value == "Lê Văn Cường - C0005678")));
            await Until(() => swipe.SelectedDriver.Id == 502);
            // Choosing a driver fills the license field from that driver, seen here as C0005678.
            Assert.Equal("C0005678", swipe.SwipeCard.DriverLicense.Value);

            swipe.SendSwipeCardCommand.Execute();
            // Sending is asynchronous; IsSendSuccess turning true marks the end of the send.
            await Until(() => swipe.IsSendSuccess);

            swipe.PushHistorySwipeCardPageCommand.Execute();
            await Until(() => AppHost.Shown(app) is HistorySwipeCardPage);
            var history = Shown<GPSMobile.Core.Features.HistorySwipeCardViewModel>(app);
            await Until(() => history.ListHistorySwipeCard?.Count == 1);
            // The history row must carry the driver's name and license and the plate of the
            // vehicle picked earlier, 29C-678.90.
            Assert.Equal(("Lê Văn Cường", "C0005678", "29C-678.90"), (history.ListHistorySwipeCard[0].DriverName, history.ListHistorySwipeCard[0].DriverLicense, history.ListHistorySwipeCard[0].VehiclePlate));
        }

        [Fact]
        public async Task ADriverTheCompanyDoesNotListIsTypedInWithoutAccentsAndSwipedWithNoId()
        {
            var (app, swipe) = await OpenAsync<SwipeCardViewModel>("SwipeCardPage");
            await Until(() => swipe.ListDriver?.Count == 15);
            swipe.SelectVehicleCommand.Execute(null);
            await Until(() => AppHost.Shown(app) is VehicleLookUp);
            var lookUp = Shown<VehicleLookUpViewModel>(app);
            lookUp.TapListVehicleCommand.Execute(new ItemTappedEventArgs(lookUp.ListVehicle.Single(x => x.PrivateCode == "KHACH-01")));
            await Until(() => swipe.SelectedVehicle.VehicleId == 1003);

            // With this flag set, the name and license are typed in, not picked from the company's
            // drivers.
            swipe.IsEnterNotYetDriver = true;
            swipe.SwipeCard.DriverName.Value = "Đỗ Văn Hùng";
            swipe.SwipeCard.DriverLicense.Value = "E0001111";
            swipe.SendSwipeCardCommand.Execute();
            // The error below is read with no wait, so validation has already run by the time
            // Execute returns, and the send never succeeded.
            Assert.False(swipe.IsSendSuccess);
            Assert.Equal(MobileResource.SWIPECARD_MESSAGE_DRIVERNAME_ACCENTED, swipe.SwipeCard.DriverName.ErrorFirst);

            // The unaccented name now passes, and the emptied license shows that the license is
            // checked on its own.
            swipe.SwipeCard.DriverName.Value = "Do Van Hung";
            swipe.SwipeCard.DriverLicense.Value = "";
            swipe.SendSwipeCardCommand.Execute();
            Assert.Equal(MobileResource.SWIPECARD_MESSAGE_LICENSENUMBER_REQUIRED, swipe.SwipeCard.DriverLicense.ErrorFirst);

            swipe.SwipeCard.DriverLicense.Value = "E0001111";
            swipe.SendSwipeCardCommand.Execute();
            await Until(() => swipe.IsSendSuccess);
            // The success message is the last one the headless platform recorded, with its
            // "Success: " prefix.
            Assert.Equal("Success: " + MobileResource.SWIPECARD_MESSAGE_SUCCESS, HeadlessPlatform.Shown.Last());
        }

        [Fact]
        public async Task AVehiclesTransportTypeIsSetWithItsSeatsAndCopiedToAnotherAndTheListShowsBoth()
        {
            var (app, forward) = await OpenAsync<BGTForwardViewModel>("BGTForwardPage");
            // The page loads six vehicles; the type at index 2 holds only AN-01 among them.
            await Until(() => forward.ListBGTForward.Count == 6);
            forward.SelectedBGTForwardType = forward.ListBGTForwardType[2];
            Assert.Equal("AN-01", Assert.Single(forward.ListBGTForward).PrivateCode);
            forward.SelectedBGTForwardType = forward.ListBGTForwardType[0];
            // The lowercase unaccented "khach" matches KHACH-01 and KHACH-02; unlike the contracts
            // list, this search runs through SearchVehicleCommand.
            forward.SearchedText = "khach";
            forward.SearchVehicleCommand.Execute(null);
            Assert.Equal(new[] { "KHACH-01", "KHACH-02" }, forward.ListBGTForward.Select(x => x.PrivateCode));

            forward.SelectItemCommand.Execute(new ItemTappedEventArgs(forward.ListBGTForward[1]));
            await Until(() => AppHost.Shown(app) is AddBGTForwardPage);
            var edit = Shown<AddBGTForwardViewModel>(app);
            // The vehicle being edited, KHACH-02, is left out of the edit page's vehicle list,
            // which holds the vehicles the setting can be copied to.
            Assert.DoesNotContain(edit.ListVehicle, x => x.PrivateCode == "KHACH-02");
            // Agreeing with no province or transport type is refused with an info message, and
            // nothing is saved.
            edit.AgreeCommand.Execute(null);
            Assert.Equal("Info: " + MobileResource.BGTForward_Message_Not_Enough_Info, HeadlessPlatform.Shown.Last());

            edit.SelectedProvince = edit.ListProvinces.Single(x => x.Value == "Sở GTVT Hà Nội");
            edit.SelectedTransportType = edit.ListTransportTypes.Single(x => x.Value == "Xe hợp đồng");
            edit.AgreeCommand.Execute(null);
            // A contract-vehicle type without a seat count gets a message naming the type, and the
            // edit page stays shown.
            Assert.Equal("Info: " + string.Format(MobileResource.BGTForward_Message_Input_Seat, "Xe hợp đồng"), HeadlessPlatform.Shown.Last());
            Assert.Same(edit, AppHost.Shown(app).BindingContext);

            edit.VehicleTransportType.Seat = 29;
            // Tapping KHACH-01 adds it as a vehicle that receives the same type, province and 29
            // seats.
            edit.TapListVehicleCommand.Execute(new ItemTappedEventArgs(edit.ListVehicle.Single(x => x.PrivateCode == "KHACH-01")));
            edit.AgreeCommand.Execute(null);
            // The wait covers both the save and the list page's reload: KHACH-02 and the copied
            // KHACH-01 must each show 29 seats.
            await Until(() => AppHost.Shown(app) is BGTForwardPage && forward.ListBGTForward.Count(x => x.Seat == 29) == 2);
            // Every row on return must carry the type and the province chosen in the edit.
            Assert.All(forward.ListBGTForward, x => Assert.Equal(("Xe hợp đồng", "Sở GTVT Hà Nội"), (x.TranportTypeName, x.ProvinceName)));
        }

        [Fact]
        public async Task TheCompanysDriversLoadTenAtATimeAndADriverDeletedWhenTheUserAgreesIsGone()
        {
            var (_, drivers) = await OpenAsync<ListDriverViewModel>("ListDriverPage");
            // ListDriverSearch holds all 15 drivers, while ListDriverDisplay shows a first page of
            // 10.
            await Until(() => drivers.ListDriverSearch.Count == 15);
            Assert.Equal(10, drivers.ListDriverDisplay.Count);
            // One load brings the other 5, so 10 plus 5 gives 15; it is checked straight after
            // Execute, so the command adds them before it returns.
            drivers.LoadMoreItemsCommand.Execute(null);
            Assert.Equal(15, drivers.ListDriverDisplay.Count);

            drivers.SearchedText = "cuong";
            // The unaccented "cuong" matches one driver, the one with plate 29B-333.44.
            drivers.SearchDriverCommand.Execute(null);
            var driver = Assert.Single(drivers.ListDriverDisplay);
            Assert.Equal("29B-333.44", driver.VehiclePlate);

            // The queued false answers the delete's confirmation question, so the driver must
            // stay.
            HeadlessPlatform.Answers.Enqueue(false);
            drivers.DeleteDriverCommand.Execute(driver);
            // A fixed delay instead of a wait, since the expected outcome is that nothing changes,
            // which leaves no condition to poll for.
            await Task.Delay(300);
            Assert.Single(drivers.ListDriverDisplay);

            HeadlessPlatform.Answers.Enqueue(true);
            drivers.DeleteDriverCommand.Execute(driver);
            await Until(() => drivers.ListDriverDisplay.Count == 0);
            // The service is asked again for company 101, so the deletion is checked beyond the
            // screen: 15 drivers minus the one deleted leaves 14.
            var left = await PrismApplicationBase.Current.Container.Resolve<IDriverInforService>().GetListDriverByCompanyId(101);
            Assert.Equal(14, left.Count);
            Assert.DoesNotContain(left, x => x.Id == driver.Id);
        }
    }
}
