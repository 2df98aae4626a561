/*
 * Drives the app through its delivery-photo and expense screens and checks what each list holds
 * after adding, saving, filtering, editing and deleting. Each test signs in with
 * VehicleOnlineTests.SignInAsync and opens a page from the home menu through AppHost. It then runs
 * commands on the view models bound to the shown pages and polls with Until until navigation or
 * loading reaches the expected state. Prompts are answered in advance by queueing values in
 * HeadlessPlatform.Answers, and error messages are read back from HeadlessPlatform.Shown.
 * OpenAddAsync sets two process-wide environment variables, and Dispose clears them.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Tests
{
    /// <summary>Area 10: the delivery photos and the expenses, opened from the home menu.</summary>
    public class DeliveryExpenseTests : IDisposable
    {
        /// <summary>
        /// xUnit disposes each test class instance after its test. Clearing both variables here
        /// stops the photo path and position set by OpenAddAsync from reaching tests that run later
        /// in the same process. Setting an environment variable to null removes it.
        /// </summary>
        public void Dispose()
        {
            Environment.SetEnvironmentVariable("BRIVIREL_CAMERA_PHOTO", null);
            Environment.SetEnvironmentVariable("BRIVIREL_LOCATION", null);
        }

        /// <summary>
        /// Commands here finish asynchronously, through navigation and server calls, so every check
        /// polls instead of asserting straight after Execute. The limit passed is 20000, twice the
        /// one DirectionTests uses.
        /// </summary>
        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 20000);

        /// <summary>
        /// Assert.IsType requires the exact type, so a navigation that lands on the wrong page
        /// fails here with a type mismatch. Without it, the failure would show up later as a null
        /// or cast error.
        /// </summary>
        private static T Shown<T>(Application app) => Assert.IsType<T>(AppHost.Shown(app).BindingContext);

        /// <summary>Signs demo in standing at the "Kho Long Biên" landmark, with a camera that sees a photo, and opens the delivery photos' list and its add page.</summary>
        internal static async Task<(Application App, ListDeliveryPhotoViewModel List, ModifyDeliveryPhotoViewModel Modify)> OpenAddAsync()
        {
            // The GUID in the file name gives each call its own file, so runs never share or
            // overwrite a photo.
            var photo = Path.Combine(Path.GetTempPath(), $"delivery-photo-{Guid.NewGuid():N}.jpg");
            File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, 0xFF, 0xD9 });
            // Both variables are set before SignInAsync, so they are in place for the whole
            // session that follows.
            Environment.SetEnvironmentVariable("BRIVIREL_CAMERA_PHOTO", photo);
            Environment.SetEnvironmentVariable("BRIVIREL_LOCATION", "21.0456,105.8722");
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            await AppHost.OpenMenuItemAsync(app, "ListDeliveryPhotoPage");
            await Until(() => AppHost.Shown(app) is ListDeliveryPhotoPage);
            var list = Shown<ListDeliveryPhotoViewModel>(app);
            // The permissions are requested from the test itself, after the list page is shown and
            // before the add page opens.
            await Permissions.RequestAsync<Permissions.Camera>();
            await Permissions.RequestAsync<Permissions.Photos>();
            await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
            // The list must first load its one existing entry. Later counts are measured from it:
            // 2 after a save, back to 1 after a delete.
            await Until(() => list.ListDeliveryPhoto.Count == 1);
            list.AddDeliveryPhotoCommand.Execute();
            await Until(() => AppHost.Shown(app) is ModifyDeliveryPhotoPage);
            var modify = Shown<ModifyDeliveryPhotoViewModel>(app);
            // Waits until the add page has resolved an address for the current position, so later
            // checks on SelectedLocation do not race that lookup.
            await Until(() => modify.SelectedLocation.Address != null);
            return (app, list, modify);
        }

        private static async Task TakePhotoAsync(ModifyDeliveryPhotoViewModel modify)
        {
            // Counting first makes the wait relative, so the helper works for the first, second or
            // third photo alike.
            var count = modify.ListPhotoPath.Count;
            // The answer is queued before the command runs, so it is already waiting when the
            // command's prompt asks where the image comes from.
            HeadlessPlatform.Answers.Enqueue("Chụp ảnh");
            modify.SelectImageCommand.Execute();
            await Until(() => modify.ListPhotoPath.Count == count + 1);
        }

        [Fact]
        public async Task PhotosTakenAtACompanyPointOfAPickedVehicleAreSavedListedAndDeletedTheSameDay()
        {
            var (app, list, modify) = await OpenAddAsync();
            // The pre-existing entry shows no delete button. The entry saved today, checked below,
            // must show one.
            Assert.False(list.ListDeliveryPhoto[0].IsShowDeleteBtn);
            await TakePhotoAsync(modify);
            await TakePhotoAsync(modify);
            modify.SelectVehicleCommand.Execute(null);
            await Until(() => AppHost.Shown(app) is VehicleLookUp);
            var lookUp = Shown<VehicleLookUpViewModel>(app);
            // The chosen vehicle is wrapped in Syncfusion's ItemTappedEventArgs, the same argument
            // a tap on the list item passes.
            lookUp.TapListVehicleCommand.Execute(new ItemTappedEventArgs(lookUp.ListVehicle.Single(x => x.PrivateCode == "TAI-02")));
            // The pick comes back from the lookup page asynchronously, so the test polls until the
            // add page holds vehicle 1002.
            await Until(() => modify.SelectedVehicle.VehicleId == 1002);

            modify.SelectDeliveryOnCompanyPointCommand.Execute();
            await Until(() => AppHost.Shown(app) is SelectDeliveryOnCompanyPointPage);
            var points = Shown<SelectDeliveryOnCompanyPointViewModel>(app);
            await Until(() => points.ListDeliveryOnCompanyPoint.Count == 3);
            points.SelectDeliveryOnCompanyPointCommand.Execute(new ItemTappedEventArgs(points.ListDeliveryOnCompanyPoint.Single(x => x.PK_LandmarkID == 501)));
            // All three conditions are awaited together: picking landmark 501 replaces
            // SelectedLocation, and its address and IsAtDeliveryPoint settle after that.
            await Until(() => modify.SelectedLocation.PK_LandmarkID == 501 && modify.IsAtDeliveryPoint && modify.SelectedLocation.Address != null);
            modify.Note = "Giao 5 thùng";

            modify.SaveDeliveryPhotoCommand.Execute();
            // Waits both for the return to the list and for its reload, which gives 2 entries: the
            // pre-existing one plus this save.
            await Until(() => AppHost.Shown(app) is ListDeliveryPhotoPage && list.ListDeliveryPhoto.Count == 2);
            var saved = list.ListDeliveryPhoto.Single(x => x.Note == "Giao 5 thùng");
            // FK_LandmarkID is nullable and is read with .Value. The tuple checks vehicle,
            // landmark and delete button in one assertion.
            Assert.Equal((1002L, 501, true), (saved.FK_VehicleID, saved.FK_LandmarkID.Value, saved.IsShowDeleteBtn));
            // Each of the two photos taken earlier yields one image URL on the saved entry.
            Assert.Equal(2, saved.ListImageUrl.Count);

            // true is queued to answer the delete confirmation before the command asks for it.
            HeadlessPlatform.Answers.Enqueue(true);
            list.DeleteDeliveryPhotoCommand.Execute(saved);
            await Until(() => list.ListDeliveryPhoto.Count == 1);
        }

        [Fact]
        public async Task ADeliveryIsNotSavedWithOnePhotoNorWithNoVehicleNorListedOverMoreDaysThanTheCompanyAllows()
        {
            var (app, list, modify) = await OpenAddAsync();
            await TakePhotoAsync(modify);
            modify.SaveDeliveryPhotoCommand.Execute();
            // One photo is refused. The message is matched in full, including the "Error: " prefix
            // the headless platform records.
            await Until(() => HeadlessPlatform.Shown.LastOrDefault() == "Error: Vui lòng chụp ít nhât 2 ảnh (tối đa 3 ảnh)");
            await TakePhotoAsync(modify);
            await TakePhotoAsync(modify);
            // After the third photo the add-image button is hidden, so three is the most the page
            // accepts.
            Assert.False(modify.IsShowSelectImageBtn);
            modify.SaveDeliveryPhotoCommand.Execute();
            // With enough photos, the next check to fail is the missing vehicle.
            await Until(() => HeadlessPlatform.Shown.LastOrDefault() == "Error: Vui lòng chọn phương tiện");

            modify.ClosePageCommand.Execute(null);
            await Until(() => AppHost.Shown(app) is ListDeliveryPhotoPage);
            // The span is set to 8 days back from the end date, one day over the 7-day limit the
            // message states.
            list.SelectedStartDate = list.SelectedEndDate.AddDays(-8);
            list.FilterDeliveryPhotoCommand.Execute();
            await Until(() => HeadlessPlatform.Shown.LastOrDefault() == "Error: Hệ thống chỉ hỗ trợ tìm kiếm trong tối đa 7 ngày");
            // The refused filter leaves the list as it was, with its single entry.
            Assert.Single(list.ListDeliveryPhoto);
        }

        [Fact]
        public async Task ADeliveryOfAVehicleNoLongerOnlineOpensForEditingAtItsCompanyPoint()
        {
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            await AppHost.OpenMenuItemAsync(app, "ListDeliveryPhotoPage");
            await Until(() => AppHost.Shown(app) is ListDeliveryPhotoPage);
            var list = Shown<ListDeliveryPhotoViewModel>(app);
            // A window from 21 to 15 days ago holds exactly one delivery, of vehicle 1006, which
            // the wait below requires.
            list.SelectedStartDate = DateTime.Today.AddDays(-21);
            list.SelectedEndDate = DateTime.Today.AddDays(-15);
            list.FilterDeliveryPhotoCommand.Execute();
            await Until(() => list.ListDeliveryPhoto.Count == 1 && list.ListDeliveryPhoto[0].FK_VehicleID == 1006);
            list.EditDeliveryPhotoCommand.Execute(list.ListDeliveryPhoto[0]);
            await Until(() => AppHost.Shown(app) is ModifyDeliveryPhotoPage);
            var modify = Shown<ModifyDeliveryPhotoViewModel>(app);
            // Editing reuses the modify page. The title and the stored landmark 501 show it opened
            // on the existing entry and not as a new one.
            Assert.Equal(("Sửa ảnh giao hàng", 501), (modify.Title, modify.SelectedLocation.PK_LandmarkID));
        }

        [Fact]
        public async Task ExpenseTypesOfARoutesCostAreFoundWithoutAccentsAndThoseTickedGoBackEvenWhenASearchHidesThem()
        {
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
            ((OnlinePageViewModel)((MainPage)app.MainPage).Children.OfType<OnlinePageNoCluster>().Single().BindingContext).PushDirectionPageCommand.Execute(null);
            await Until(() => AppHost.Shown(app) is DirectionPage);
            var directions = Shown<DirectionViewModel>(app);
            var route = directions.FindByRouteViewModel;
            // The window runs from 30 minutes before now to 1 minute after, so it covers the
            // positions the vehicle reported just before the test.
            route.SelectedStartDate = DateTime.Now.AddMinutes(-30);
            route.SelectedEndDate = DateTime.Now.AddMinutes(1);
            route.SelectVehicleCommand.Execute();
            await Until(() => AppHost.Shown(app) is VehicleLookUp);
            var lookUp = Shown<VehicleLookUpViewModel>(app);
            lookUp.TapListVehicleCommand.Execute(new ItemTappedEventArgs(lookUp.ListVehicle.Single(x => x.PrivateCode == "TAI-01")));
            await Until(() => route.SelectedVehicle.VehicleId == 1001);
            route.GetDirectionRouteByRouteCommand.Execute();
            await Until(() => route.DirectionDetail != null);
            route.PushDirectionDetailCommand.Execute();
            await Until(() => AppHost.Shown(app) is DirectionDetailForRoutePage);
            var detail = Shown<DirectionDetailForRouteViewModel>(app);

            detail.SelectExpensesTypeCommand.Execute();
            await Until(() => AppHost.Shown(app) is SelectExpensesTypePage);
            var types = Shown<SelectExpensesTypeViewModel>(app);
            await Until(() => types.ListExpensesTypes.Count == 3);
            // ID 1 is ticked before the search. The search then hides it, and the final list must
            // still carry it back.
            types.CheckExpensesTypeCommand.Execute(new ItemTappedEventArgs(types.ListExpensesTypes.Single(x => x.ID == 1)));
            // The unaccented text "an uong" must match the accented type name, narrowing the 3
            // types to 1.
            types.SearchCommand.Execute(new TextChangedEventArgs("", "an uong"));
            await Until(() => types.ListExpensesTypes.Count == 1);
            types.CheckExpensesTypeCommand.Execute(new ItemTappedEventArgs(types.ListExpensesTypes[0]));
            types.SelectExpensesTypeCommand.Execute();
            await Until(() => AppHost.Shown(app) is DirectionDetailForRoutePage && detail.ListSelectedExpensesTypes.Count == 2);
            // The ticked types return in this order: the one ticked before the search first, then
            // the one found by it.
            Assert.Equal(new[] { "Phí cầu đường", "Ăn uống" }, detail.ListSelectedExpensesTypes.Select(x => x.Name));
        }

        private static async Task<(Application App, BriviRel.Core.ViewModels.Expense.ExpenceManagementViewModel List)> OpenExpensesAsync()
        {
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            await AppHost.OpenMenuItemAsync(app, "ExpenceManagementPage");
            await Until(() => AppHost.Shown(app) is BriviRel.Core.Views.Expense.ExpenceManagementPage);
            var list = Shown<BriviRel.Core.ViewModels.Expense.ExpenceManagementViewModel>(app);
            // The week's list must hold its two entries before any test acts on it.
            await Until(() => list.ListExpense.Count == 2);
            return (app, list);
        }

        [Fact]
        public async Task TheWeeksExpensesListTheirItemsAndAnItemDeletedLowersTheTotal()
        {
            var (app, list) = await OpenExpensesAsync();
            Assert.Equal(new[] { "KHACH-01", "TAI-01" }, list.ListExpense.Select(x => x.PrivateCode));
            // The second entry, TAI-01, totals 230000. After one item is deleted it falls to
            // 150000, so that item cost 80000.
            Assert.Equal(230000m, list.ListExpense[1].Total);

            list.SelectExpenseCommand.Execute(new ItemTappedEventArgs(list.ListExpense[1]));
            await Until(() => AppHost.Shown(app) is BriviRel.Core.Views.Expense.ExpenseDetailsPage);
            var details = Shown<BriviRel.Core.ViewModels.Expense.ExpenseDetailsViewModel>(app);
            await Until(() => details.ListExpenseDetail.Count == 2);
            Assert.Equal(new[] { "Phí cầu đường", "Ăn uống" }, details.ListExpenseDetail.Select(x => x.Name));
            HeadlessPlatform.Answers.Enqueue(true);
            // Deletes the second item, "Ăn uống". The true queued just before answers its
            // confirmation.
            details.DeleteItemCommand.Execute(details.ListExpenseDetail[1]);
            await Until(() => details.ListExpenseDetail.Count == 1);

            details.ClosePageCommand.Execute(null);
            // Closing the details returns to the list, which must show TAI-01's total reduced by
            // the deleted item.
            await Until(() => AppHost.Shown(app) is BriviRel.Core.Views.Expense.ExpenceManagementPage && list.ListExpense[1].Total == 150000m);
        }

        [Fact]
        public async Task AnExpenseIsNotSavedWithoutAVehicleATypeOrACostAndOnceSavedIsListed()
        {
            var (app, list) = await OpenExpensesAsync();
            list.AddExpenseCommand.Execute();
            await Until(() => AppHost.Shown(app) is ImportExpensePage);
            var import = Shown<BriviRel.Core.ViewModels.Expense.ImportExpenseViewModel>(app);
            import.SaveCommand.Execute();
            // With nothing picked, vehicle is the first requirement checked. Its message comes
            // from the app's resources, not a literal.
            await Until(() => HeadlessPlatform.Shown.LastOrDefault() == "Error: " + BriviRel.Core.Resources.MobileResource.Common_Message_RequiredVehicle);

            import.SelectVehicleCommand.Execute(null);
            await Until(() => AppHost.Shown(app) is VehicleLookUp);
            var lookUp = Shown<VehicleLookUpViewModel>(app);
            lookUp.TapListVehicleCommand.Execute(new ItemTappedEventArgs(lookUp.ListVehicle.Single(x => x.PrivateCode == "TAI-02")));
            // SelectedVehicle is null until a pick arrives, hence the null-conditional in the
            // condition.
            await Until(() => import.SelectedVehicle?.VehicleId == 1002);
            import.SaveCommand.Execute();
            await Until(() => HeadlessPlatform.Shown.LastOrDefault() == "Error: Vui lòng chọn loại chi phí");

            import.SelectExpensesTypeCommand.Execute();
            await Until(() => AppHost.Shown(app) is SelectExpensesTypePage);
            var types = Shown<SelectExpensesTypeViewModel>(app);
            await Until(() => types.ListExpensesTypes.Count == 3);
            types.CheckExpensesTypeCommand.Execute(new ItemTappedEventArgs(types.ListExpensesTypes.Single(x => x.ID == 2)));
            types.SelectExpensesTypeCommand.Execute();
            // Only type ID 2 is ticked, so exactly one expense type comes back to the import page.
            await Until(() => AppHost.Shown(app) is ImportExpensePage && import.ListExpensesType.Count == 1);
            import.SaveCommand.Execute();
            // A type without an amount is refused, and the message names that type.
            await Until(() => HeadlessPlatform.Shown.LastOrDefault() == "Error: Vui lòng nhập số tiền của Phí bến bãi");

            import.ListExpensesType[0].Fee = 30000;
            import.SaveCommand.Execute();
            // The save returns to the list, which reloads with a third entry.
            await Until(() => AppHost.Shown(app) is BriviRel.Core.Views.Expense.ExpenceManagementPage && list.ListExpense.Count == 3);
            // The new expense is listed first, with a total equal to the one fee entered.
            Assert.Equal(("TAI-02", 30000m), (list.ListExpense[0].PrivateCode, list.ListExpense[0].Total));
        }
    }
}
