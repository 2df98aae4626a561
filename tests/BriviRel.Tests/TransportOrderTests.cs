/*
 * Drives the app's transport-order area end to end through its view models and pages, acting as
 * the user would. Each test signs in through OpenAsync, reaches the order listing from the home
 * menu, then runs one step (create, edit, delete, leave, count, replace, return) by executing
 * commands and polling the shown page until the expected state appears. Pickers go through
 * OpenPickerAsync, which reopens a picker until the wanted item is in it. Dialog answers are
 * queued on HeadlessPlatform.Answers before the command that asks, and messages are read back from
 * HeadlessPlatform.Shown. Photo steps read the temporary file whose path the constructor puts in
 * an environment variable.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using BriviRel.Core.Resources;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using BriviRel.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Tests
{
    /// <summary>Area 10: the transport orders, opened from the home menu, and their steps, each kept by the stand-in server.</summary>
    public class TransportOrderTests : IDisposable
    {
        /// <summary>What the phone's camera sees.</summary>
        private readonly string photo = System.IO.Path.Combine(System.IO.Path.GetTempPath(), $"transport-order-{Guid.NewGuid():N}.jpg");

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own file under a fresh
        /// Guid name, and Dispose runs after that test.
        /// </summary>
        public TransportOrderTests()
        {
            // The file is written before the variable names it, so the camera path finds the
            // bytes. The replace test later downloads the uploaded image and compares it byte for
            // byte with this file.
            System.IO.File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 7, 8, 9, 0xFF, 0xD9 });
            Environment.SetEnvironmentVariable("BRIVIREL_CAMERA_PHOTO", photo);
        }

        /// <summary>
        /// The variable is process-wide, so it is cleared before the file goes. No later reader can
        /// then be pointed at a deleted path.
        /// </summary>
        public void Dispose()
        {
            Environment.SetEnvironmentVariable("BRIVIREL_CAMERA_PHOTO", null);
            System.IO.File.Delete(photo);
        }

        /// <summary>
        /// All waits in this class pass a limit of 10000 to AppHost.Until, half of what ReportHost
        /// passes.
        /// </summary>
        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 10000);

        /// <summary>
        /// Assert.IsType fails the test when the shown page's BindingContext is another type.
        /// Callers therefore first wait for the right page before calling this.
        /// </summary>
        private static T Shown<T>(Application app) => Assert.IsType<T>(AppHost.Shown(app).BindingContext);

        /// <summary>Signs "demo" in, opens the home menu from the list tab's title bar and chooses the transport orders, whose lists are waited for.</summary>
        private static async Task<(Application App, TransportOrderListingViewModel Listing)> OpenAsync()
        {
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            // Camera and photo permissions are asked for here, before any form's photo step needs
            // them.
            await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.Camera>();
            await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.Photos>();
            ((GroupListVehicleViewModel)((MainPage)app.MainPage).CurrentPage.BindingContext).PushMenuItemLookUpPageCommand.Execute(null);
            // The menu page can appear before its items load. The wait covers both, since the
            // Single call below throws on an empty list.
            await Until(() => AppHost.Shown(app).BindingContext is MenuItemLookUpViewModel menu && menu.ListMenuItems.Any());
            var menu = (MenuItemLookUpViewModel)AppHost.Shown(app).BindingContext;
            menu.SelectMenuItemCommand.Execute(new ItemTappedEventArgs(menu.ListMenuItems.Single(x => x.MenuKey == "TransportOrderListingPage")));
            await Until(() => AppHost.Shown(app) is TransportOrderListingPage);
            var listing = Shown<TransportOrderListingViewModel>(app);
            // Waits until either list holds an order, so tests can read both lists as soon as this
            // returns.
            await Until(() => listing.ListOrderWaiting.Count + listing.ListOrderGoing.Count > 0);
            return (app, listing);
        }

        /// <summary>
        /// Searches the waiting list first, then the running list. The result is null when no order
        /// has the number, which tests use to check that an order left the lists. SingleOrDefault
        /// throws if the number appears twice across the two lists.
        /// </summary>
        private static TransportOrderResponse Order(TransportOrderListingViewModel listing, string number) =>
            listing.ListOrderWaiting.Concat(listing.ListOrderGoing).SingleOrDefault(x => x.TicketCodeNumber == number);

        /// <summary>Opens a picker with the command and taps its item of the text; a picker opened before the form's lists came is closed and opened again, as the user would.</summary>
        private static async Task<T> OpenPickerAsync<T>(Application app, System.Windows.Input.ICommand open, string text, Func<T, System.Collections.Generic.IEnumerable<ComboboxRequest>> items) where T : ViewModelBase
        {
            // Remembers the form page, so that after the picker closes the loop can wait for that
            // same page to be on top again.
            var form = AppHost.Shown(app);
            // Each round opens the picker afresh. It returns the picker as soon as its items hold
            // the text, and otherwise closes it and tries again.
            while (true)
            {
                open.Execute(null);
                await Until(() => AppHost.Shown(app).BindingContext is T);
                var picker = Shown<T>(app);
                // Items are matched on Value.ToString(). For example, "KHACH-02" matches a vehicle
                // item whose Value prints as that code.
                if (items(picker).Any(x => x.Value.ToString() == text))
                {
                    return picker;
                }
                // The picker must be closed and the form back on top before reopening. Otherwise
                // the next wait could see the old picker and use its stale items.
                picker.ClosePageCommand.Execute(null);
                await Until(() => AppHost.Shown(app) == form);
                // A short pause between rounds gives the form's lists time to arrive.
                await Task.Delay(100);
            }
        }

        private static async Task PickAsync(Application app, System.Windows.Input.ICommand open, string text)
        {
            // Tapping the item applies the choice and closes the single-select picker. Single
            // throws if two items share the text.
            var combobox = await OpenPickerAsync<ComboboxSingleSelectViewModel>(app, open, text, x => x.DataSearch);
            combobox.SelectedValueCommand.Execute(new ItemTappedEventArgs(combobox.DataSearch.Single(x => x.Value.ToString() == text)));
        }

        private static async Task PickManyAsync(Application app, System.Windows.Input.ICommand open, string text)
        {
            var combobox = await OpenPickerAsync<ComboboxPageMultiSelectViewModel>(app, open, text, x => x.DataSearch);
            // In the multi-select picker a tap only marks the item; the choice is applied by
            // ConfirmCommand on the next line.
            combobox.SelectedValueCommand.Execute(new ItemTappedEventArgs(combobox.DataSearch.Single(x => x.Value.ToString() == text)));
            combobox.ConfirmCommand.Execute(null);
        }

        /// <summary>Takes a photo through the form's attachment sheet, as the user does.</summary>
        private static async Task TakePhotoAsync(ImageProcessingViewModel form, System.Windows.Input.ICommand select)
        {
            // The answer is queued before the command runs, because the action sheet takes it from
            // the queue when it opens; the queued text selects its take-picture button. The wait
            // then lasts until the form reports the upload.
            HeadlessPlatform.Answers.Enqueue(MobileResource.TransportOrderLeave_ActionSheetButton_TakePicture);
            select.Execute(null);
            await Until(() => form.IsUploadImage);
        }

        [Fact]
        public async Task TheCompanysWaitingAndRunningOrdersAreListedAndAWaitingOneIsDeletedOnceTheUserAgrees()
        {
            var (app, listing) = await OpenAsync();
            // Checks content and order: waiting orders come in ascending number, while the running
            // list shows LVC0004 before LVC0003.
            Assert.Equal(new[] { "LVC0001", "LVC0002" }, listing.ListOrderWaiting.Select(x => x.TicketCodeNumber));
            Assert.Equal(new[] { "LVC0004", "LVC0003" }, listing.ListOrderGoing.Select(x => x.TicketCodeNumber));
            var first = listing.ListOrderWaiting[0];
            Assert.Equal(("KHACH-01", "Trần Văn Bình", "Nguyễn Thị Lan", "Bến xe Giáp Bát", "Bến xe Niệm Nghĩa"),
                (first.PrivateCode, first.DriverName, first.DriverAssistantName, first.StartLandmarkName, first.EndLandmarkName));
            var page = AppHost.Shown(app);
            // Each listed order has its own template view bound to that order. Its first button
            // must carry the listing's own command, so a tap runs the step on that order.
            var waiting = page.Descendants().OfType<OrderWaitingDataTemplateView>().Single(x => x.BindingContext == first);
            Assert.Same(listing.LeaveStationCommand, waiting.Descendants().OfType<Syncfusion.XForms.Buttons.SfButton>().First().Command);
            var going = page.Descendants().OfType<OrderGoingDataTemlateView>().Single(x => x.BindingContext == Order(listing, "LVC0003"));
            Assert.Same(listing.CountPassengerCommand, going.Descendants().OfType<Syncfusion.XForms.Buttons.SfButton>().First().Command);

            // The first deletion is declined with false. After a 300 delay the list still holds 2,
            // and only the agreed second attempt brings it down to 1.
            HeadlessPlatform.Answers.Enqueue(false);
            listing.DeleteCommand.Execute(first);
            await Task.Delay(300);
            Assert.Equal(2, listing.ListOrderWaiting.Count);
            HeadlessPlatform.Answers.Enqueue(true);
            listing.DeleteCommand.Execute(first);
            await Until(() => listing.ListOrderWaiting.Count == 1);
        }

        [Fact]
        public async Task ANewOrderWithEmptyOrWrongFieldsIsRefusedThenSentWithItsRoutesEndsAndListedAsWaiting()
        {
            var (app, listing) = await OpenAsync();
            listing.AddTransportOrderCommand.Execute(null);
            await Until(() => AppHost.Shown(app) is CreateNewTransportOrderPage);
            var form = Shown<CreateNewTransportOrderViewModel>(app);
            // The form loads its order types after it is shown. Saving before they arrive could
            // fail on other grounds than the empty fields checked below.
            await Until(() => form.TransportOrder.OrderType != null);

            // With nothing filled in, SaveCommand sets the four field errors at once, before any
            // server call, so they can be asserted without waiting.
            form.SaveCommand.Execute(null);
            Assert.Equal(MobileResource.TransportOrderLising_Title_Combobox_OrderSymbol_Required_Validator, form.TransportOrder.TicketCodeNumber.ErrorFirst);
            Assert.Equal(MobileResource.TransportOrderLising_Title_Combobox_Route_Validator, form.TransportOrder.Route.ErrorFirst);
            Assert.Equal(MobileResource.TransportOrderLising_Title_Combobox_Driver_Validator, form.TransportOrder.DriverName.ErrorFirst);
            Assert.Equal(MobileResource.TransportOrderLising_Title_Combobox_Vehicle_Validator, form.TransportOrder.Vehicle.ErrorFirst);

            await PickAsync(app, form.SelectRouteCommand, "Hà Nội - Hải Phòng");
            // Picking a route fills the from and to addresses afterwards, so the wait is needed
            // before reading them.
            await Until(() => form.TransportOrder.ToAddress != null);
            Assert.Equal(("Bến xe Giáp Bát", "Bến xe Niệm Nghĩa"), (form.TransportOrder.FromAddress.LandmarkName, form.TransportOrder.ToAddress.LandmarkName));
            await PickAsync(app, form.SelectVehicleCommand, "KHACH-02");
            await PickManyAsync(app, form.SelectDriverCommand, "Lê Văn Cường");
            // The multi-select picker closes on confirm. The wait covers both the form's return
            // and the driver name being written.
            await Until(() => AppHost.Shown(app) is CreateNewTransportOrderPage && form.TransportOrder.DriverName.Value == "Lê Văn Cường");

            // Two rules fail together here. The slash in "LVC/09" trips the dangerous-characters
            // check, and a to-date only 200 ms after the from-date fails the time check.
            form.TransportOrder.TicketCodeNumber.Value = "LVC/09";
            form.TransportOrder.FromDate = DateTime.Today.AddDays(1).AddHours(8).AddMilliseconds(700);
            form.TransportOrder.ToDate = form.TransportOrder.FromDate.AddMilliseconds(200);
            form.PublishCommand.Execute(null);
            Assert.Equal(MobileResource.Common_Property_DangerousChars(MobileResource.TransportOrderLising_Ticket_Number), form.TransportOrder.TicketCodeNumber.ErrorFirst);
            Assert.Equal(MobileResource.TransportOrderLising_Title_Combobox_Time_Validator, form.TransportOrder.Date.ErrorFirst);

            form.TransportOrder.TicketCodeNumber.Value = "LVC0009";
            // A three-hour span with a plain number passes both checks, so PublishCommand sends
            // the order and the listing page returns.
            form.TransportOrder.ToDate = form.TransportOrder.FromDate.AddHours(3);
            form.PublishCommand.Execute(null);
            await Until(() => AppHost.Shown(app) is TransportOrderListingPage && Order(listing, "LVC0009") != null);
            var order = Order(listing, "LVC0009");
            Assert.Contains(order, listing.ListOrderWaiting);
            Assert.Equal(("KHACH-02", "Lê Văn Cường", "Bến xe Niệm Nghĩa"), (order.PrivateCode, order.DriverName, order.EndLandmarkName));
            // The last message shown must be the created-new text with the "Info: " prefix.
            Assert.Equal("Info: " + MobileResource.TransportOrder_Message_CreatedNew, HeadlessPlatform.Shown.Last());
        }

        [Fact]
        public async Task AStartOnTheWayBackWithFewerStopsEndsAtThatWaysLastStop()
        {
            var (app, listing) = await OpenAsync();
            listing.AddTransportOrderCommand.Execute(null);
            await Until(() => AppHost.Shown(app) is CreateNewTransportOrderPage);
            var form = Shown<CreateNewTransportOrderViewModel>(app);
            await PickAsync(app, form.SelectRouteCommand, "Hà Nội - Thái Bình");
            // After the route is picked, the to-address defaults to the route's far end. The wait
            // checks that default before the start is changed.
            await Until(() => AppHost.Shown(app) is CreateNewTransportOrderPage && form.TransportOrder.ToAddress?.LandmarkName == "Bến xe Thái Bình");
            // Choosing that far end as the start turns the order onto the way back. The to-address
            // then moves to that way's last stop, which this route makes the Giáp Bát station.
            await PickAsync(app, form.SelectFromAddressCommand, "Bến xe Thái Bình");
            await Until(() => AppHost.Shown(app) is CreateNewTransportOrderPage && form.TransportOrder.FromAddress.LandmarkName == "Bến xe Thái Bình");
            Assert.Equal("Bến xe Giáp Bát", form.TransportOrder.ToAddress?.LandmarkName);
        }

        [Fact]
        public async Task AWaitingOrdersInformationOpensFilledInAndItsChangeIsListed()
        {
            var (app, listing) = await OpenAsync();
            listing.UpdateInfoCommand.Execute(Order(listing, "LVC0002"));
            await Until(() => AppHost.Shown(app) is CreateNewTransportOrderPage);
            var form = Shown<CreateNewTransportOrderViewModel>(app);
            // Opening an existing order gives the form the edit title and pre-fills it from the
            // order, unlike the create path.
            Assert.Equal(MobileResource.CreateNewTransportOrder_Title_Edit, form.Title);
            Assert.Equal(("Hợp đồng", "KHACH-02", "Lê Văn Cường", "Bến xe Nam Định"),
                (form.TransportOrder.OrderType.Name, form.TransportOrder.Vehicle.Value.PrivateCode, form.TransportOrder.DriverName.Value, form.TransportOrder.ToAddress.LandmarkName));

            await PickManyAsync(app, form.SelectStaffCommand, "Vũ Thị Mai");
            await Until(() => AppHost.Shown(app) is CreateNewTransportOrderPage && form.TransportOrder.StaffName == "Vũ Thị Mai");
            form.TransportOrder.TicketCodeNumber.Value = "LVC0012";
            form.SaveCommand.Execute(null);
            await Until(() => AppHost.Shown(app) is TransportOrderListingPage && Order(listing, "LVC0012") != null);
            Assert.Equal(("Vũ Thị Mai", "Bến xe Nam Định", 1), (Order(listing, "LVC0012").DriverAssistantName, Order(listing, "LVC0012").EndLandmarkName, Order(listing, "LVC0012").Direction));
            // After the save, the order is listed under the new number and the old number is gone,
            // so an edit replaces the entry instead of adding one.
            Assert.Null(Order(listing, "LVC0002"));
        }

        [Fact]
        public async Task AnOrderLeavesItsStationOnlyWithAPhotoAndThenRuns()
        {
            var (app, listing) = await OpenAsync();
            listing.LeaveStationCommand.Execute(Order(listing, "LVC0002"));
            await Until(() => AppHost.Shown(app) is LeaveStationPage);
            var form = Shown<LeaveStationViewModel>(app);

            form.NumberOfPassenger.Value = 35;
            // Without a photo, confirming shows an error message and the form stays on top. The
            // check is synchronous, so no wait is needed.
            form.ConfirmLeaveStationCommand.Execute(null);
            Assert.Equal("Error: " + MobileResource.TransportOrder_Message_NeedPhoto, HeadlessPlatform.Shown.Last());
            Assert.Same(form, AppHost.Shown(app).BindingContext);

            await TakePhotoAsync(form, form.SelectUploadImageCommand);
            form.ConfirmLeaveStationCommand.Execute(null);
            await Until(() => AppHost.Shown(app) is TransportOrderListingPage && listing.ListOrderGoing.Any(x => x.TicketCodeNumber == "LVC0002"));
            var order = Order(listing, "LVC0002");
            // After leaving, the order is in the running list with the entered passenger count and
            // the DIEMDIDAQUA status.
            Assert.Equal((TransportOrderStatusEnum.DIEMDIDAQUA, 35), (order.TicketCodeStatus, order.CustomerNumber));
        }

        [Fact]
        public async Task ThePhotoTakenOnLeavingTheStationIsTheOneShownWhenTapped()
        {
            var (app, listing) = await OpenAsync();
            listing.LeaveStationCommand.Execute(Order(listing, "LVC0002"));
            await Until(() => AppHost.Shown(app) is LeaveStationPage);
            var form = Shown<LeaveStationViewModel>(app);
            await TakePhotoAsync(form, form.SelectUploadImageCommand);
            form.ViewCurrentImageCommand.Execute(null);
            await Until(() => AppHost.Shown(app).Descendants().OfType<CarouselView>().Any());
            // The viewer opened from the form shows exactly one image: the path the form holds for
            // the photo it just took.
            Assert.Equal(new[] { form.PhotoPath.Value }, AppHost.Shown(app).Descendants().OfType<CarouselView>().Single().ItemsSource);
        }

        [Fact]
        public async Task PassengersAreCountedFromZeroToAHundred()
        {
            var (app, listing) = await OpenAsync();
            listing.CountPassengerCommand.Execute(Order(listing, "LVC0003"));
            await Until(() => AppHost.Shown(app) is CountPassengerPage);
            var form = Shown<CountPassengerViewModel>(app);
            // The count form opens pre-filled with the order's current count.
            Assert.Equal(25, form.NumberOfPassenger.Value);

            form.NumberOfPassenger.Value = 101;
            form.ConfirmPassengerCountCommand.Execute(null);
            // 101 is refused with a message built from the range 0 to 100. The 100 below is
            // accepted, so the upper bound is inclusive.
            Assert.Equal(string.Format(MobileResource.TransportOrder_Message_NumberOfPassengerInvalid, 0, 100), form.NumberOfPassenger.ErrorFirst);

            form.NumberOfPassenger.Value = 100;
            form.ConfirmPassengerCountCommand.Execute(null);
            await Until(() => AppHost.Shown(app) is TransportOrderListingPage && Order(listing, "LVC0003").CustomerNumber == 100);
            Assert.Equal(TransportOrderStatusEnum.PassengerCounting, Order(listing, "LVC0003").TicketCodeStatus);
        }

        [Fact]
        public async Task ARunningOrdersTicketIsReplacedByAnUnusedNumberAndItsHistoryHoldsThePhoto()
        {
            var (app, listing) = await OpenAsync();
            listing.ReplaceCommand.Execute(Order(listing, "LVC0004"));
            await Until(() => AppHost.Shown(app) is ReplaceOrderPage);
            var form = Shown<ReplaceOrderViewModel>(app);

            // Confirming an empty replacement form sets the three field errors at once.
            form.ConfirmReplaceOrderCommand.Execute(null);
            Assert.Equal(MobileResource.TransportOrderLising_Title_Combobox_OrderSymbol_Replace_Required_Validator, form.TransportOrderReplace.TicketCodeNumber.ErrorFirst);
            Assert.Equal(MobileResource.TransportOrderLising_Title_Combobox_Vehicle_Replace_Validator, form.TransportOrderReplace.Vehicle.ErrorFirst);
            Assert.Equal(MobileResource.TransportOrderLising_Title_Combobox_Driver_Validator, form.TransportOrderReplace.DriverName.ErrorFirst);

            await PickAsync(app, form.SelectVehicleCommand, "KHACH-01");
            await PickManyAsync(app, form.SelectDriverCommand, "Phạm Văn Dũng");
            await Until(() => AppHost.Shown(app) is ReplaceOrderPage && form.TransportOrderReplace.DriverName.Value == "Phạm Văn Dũng");
            await TakePhotoAsync(form, form.SelectUploadImageCommand);
            form.TransportOrderReplace.TicketCodeNumber.Value = "LVC0001";
            form.ConfirmReplaceOrderCommand.Execute(null);
            // LVC0001 is already in use, and that is only known after the send. So the test waits
            // for the error message instead of asserting at once.
            await Until(() => HeadlessPlatform.Shown.LastOrDefault() == "Error: " + MobileResource.Get("TransportOrder_Message_TicketCodeExists"));

            form.TransportOrderReplace.TicketCodeNumber.Value = "LVC0104";
            form.ConfirmReplaceOrderCommand.Execute(null);
            await Until(() => AppHost.Shown(app) is TransportOrderListingPage && Order(listing, "LVC0104") != null);
            var order = Order(listing, "LVC0104");
            // The replacement is listed under the new number as running, with the vehicle and
            // driver chosen on the form.
            Assert.Equal((TransportOrderStatusEnum.DangThucHien, "KHACH-01", "Phạm Văn Dũng"), (order.TicketCodeStatus, order.PrivateCode, order.DriverName));

            listing.ImageCommand.Execute(order);
            await Until(() => AppHost.Shown(app) is ReplaceOrderHistoryPage);
            var history = Shown<ReplaceOrderHistoryViewModel>(app);
            // The history list loads after its page appears, so the wait is on the count of
            // entries and not only on the page.
            await Until(() => history.ListData?.Count == 1);
            Assert.Equal(("LVC0104", "KHACH-01"), (history.ListData[0].TicketCodeNumber, history.ListData[0].PrivateCode));
            using var client = new HttpClient();
            // The image URL in the history must serve the same bytes the constructor wrote, which
            // proves the photo taken on the form was the one uploaded.
            Assert.Equal(System.IO.File.ReadAllBytes(photo), await client.GetByteArrayAsync(history.ListData[0].ImageUrl));
        }

        [Fact]
        public async Task AnOrderBackAtItsStationLeavesTheLists()
        {
            var (app, listing) = await OpenAsync();
            listing.ReturnToStationCommand.Execute(Order(listing, "LVC0003"));
            await Until(() => AppHost.Shown(app) is ReturnToStationPage);
            var form = Shown<ReturnToStationViewModel>(app);
            await TakePhotoAsync(form, form.SelectUploadImageCommand);
            form.ConfirmReturnToStationCommand.Execute(null);
            await Until(() => AppHost.Shown(app) is TransportOrderListingPage && Order(listing, "LVC0003") == null);
            // Once LVC0003 is back and off the lists, LVC0004 is the only order still running.
            Assert.Single(listing.ListOrderGoing);
        }
    }
}
