/*
 * Drives the maintenance screens of the signed-in app through their view models and checks what
 * the screens show and keep. OpenAsync signs in, opens the fleet overview from the menu and waits
 * for its three vehicles and three chart bars. OpenVehicleAsync then runs the overview's row
 * command, and each test goes on from the view models these helpers return. Each step waits before
 * it reads a screen, because navigation and loading finish after the commands return, and each
 * wait gives up after ten seconds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core;
using BriviRel.Core.Helpers;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using BriviRel.Entities;
using BriviRel.Service;
using ClosedXML.Excel;
using Prism;
using Prism.Ioc;
using Xamarin.Forms;
using Xunit;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Tests
{
    /// <summary>Area 11: vehicles' maintenance from the home menu: the fleet overview, a vehicle's items, a visit, an item's edit, the history.</summary>
    public class MaintenanceTests
    {
        /// <summary>
        /// Polls the condition through AppHost for up to 10000 ms; nearly every step after a
        /// command waits this way, because pages and lists fill in after the command has returned.
        /// </summary>
        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 10000);

        /// <summary>
        /// Asserts that the binding context of the page now shown is exactly T and returns it, so a
        /// wrong page fails here with a type mismatch rather than as a null later on.
        /// </summary>
        private static T Shown<T>(Application app) => Assert.IsType<T>(AppHost.Shown(app).BindingContext);

        /// <summary>Signs in, picks "Maintenance" in the title bar's menu and waits for the overview of the fleet.</summary>
        private static async Task<(Application App, MaintenanceListViewModel List)> OpenAsync()
        {
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            await AppHost.OpenMenuItemAsync(app, "MaintenanceListPage");
            await Until(() => AppHost.Shown(app) is MaintenanceListPage);
            var list = Shown<MaintenanceListViewModel>(app);
            // Waits for both counts because the rows and the chart bars fill in separately;
            // reading either one before it reaches 3 would make the later Single and Select checks
            // flaky.
            await Until(() => list.ListMaintenanceVehicle.Count == 3 && list.ChartDataSource.Count == 3);
            return (app, list);
        }

        /// <summary>Opens a vehicle's items from its row of the overview.</summary>
        private static async Task<MaintenanceDetailViewModel> OpenVehicleAsync(Application app, MaintenanceListViewModel list, string code, int items)
        {
            // Single throws if the code matches no row or more than one, so the code must be
            // unique in the overview.
            list.ViewDetailMaintenanceVehicleCommand.Execute(list.ListMaintenanceVehicle.Single(x => x.PrivateCode == code));
            await Until(() => AppHost.Shown(app) is MaintenanceDetailPage);
            var detail = Shown<MaintenanceDetailViewModel>(app);
            // The null-conditional reads keep the condition false instead of throwing while the
            // detail or its list is still null during loading.
            await Until(() => detail.ListMaintenanceVehicleDetail?.ListMaintenanceDetail?.Count == items);
            return detail;
        }

        [Fact]
        public async Task TheOverviewCountsTheFleetsDueItemsAndAVisitRecordedForAVehicleIsKept()
        {
            var (app, list) = await OpenAsync();
            var tai01 = list.ListMaintenanceVehicle.Single(x => x.PrivateCode == "TAI-01");
            // TAI-01 has one item in each of the three classes, yet its row reports the vehicle as
            // Overdue.
            Assert.Equal((1, 1, 1, MaintenanceStatusTypes.Overdue), (tai01.CategoryOverdueCount, tai01.CategoryDueSoonCount, tai01.CategoryUndueCount, tai01.MaintenanceStatus));
            // The bars are compared in order; their counts 2 + 0 + 1 add up to 3, the number of
            // vehicles in the overview.
            Assert.Equal(new[] { 2, 0, 1 }, list.ChartDataSource.Select(x => x.CountVehicle));

            var detail = await OpenVehicleAsync(app, list, "TAI-01", 3);
            Assert.Equal("Hino 500", detail.ListMaintenanceVehicleDetail.VehicleBrand);
            // Checks that the item name reached a Label in the page's visual tree, not only the
            // view model.
            Assert.Contains(AppHost.Shown(app).Descendants().OfType<Label>(), x => x.Text == "Brake check");

            detail.CreateMaintenanceVehicleCommand.Execute();
            await Until(() => AppHost.Shown(app) is MaintenanceSelectPage);
            var select = Shown<MaintenanceSelectViewModel>(app);
            // Four service types are offered, all unticked, before anything is chosen.
            await Until(() => select.ListMaintenanceServiceTypeUnChecked.Count == 4);
            var toasts = new List<string>();
            // Toasts arrive through MessagingCenter, so they are collected here; the finally block
            // unsubscribes so the handler does not outlive this test.
            MessagingCenter.Subscribe<object, string>(this, DisplayMessage.ToastMessage, (_, message) => toasts.Add(message));
            try
            {
                // With no item ticked, the visit is refused and the picker stays.
                select.SelectMaintenanceVehicleServiceTypeCommand.Execute();
                await Until(() => toasts.Any());
                Assert.Equal("Error: Bạn cần chọn ít nhất 1 hạng mục bảo dưỡng", toasts.Single());
                Assert.IsType<MaintenanceSelectPage>(AppHost.Shown(app));

                // Ticks exactly one service, so the visit that gets created holds a single default
                // item.
                select.CheckedMaintenanceServiceTypeCommand.Execute(select.ListMaintenanceServiceTypeUnChecked.Single(x => x.ServiceName == "Air filter"));
                select.SelectMaintenanceVehicleServiceTypeCommand.Execute();
                await Until(() => AppHost.Shown(app) is MaintenanceCreatePage);
                var create = Shown<MaintenanceCreateViewModel>(app);
                // Waits until the accumulated kilometres have loaded as well as the single item,
                // and only then reads the computed dates.
                await Until(() => create.ListMaintenanceServiceDefault.Count == 1 && create.VehicleAccumulationInfo.AccumulationKm > 84000);
                var filter = create.ListMaintenanceServiceDefault.Single();
                // The next date follows the norms: the smaller of 10000 km and 400 hours, at 0.9 day each.
                Assert.Equal(create.SelectedMaintenanceDate.AddDays(360).Date, filter.NextMaintenanceDate.Date);
                create.SaveMaintenanceVehicleCommand.Execute();

                // Saving returns to the same detail view model obtained earlier, and its list
                // grows from 3 to 4 items.
                await Until(() => AppHost.Shown(app) is MaintenanceDetailPage && detail.ListMaintenanceVehicleDetail.ListMaintenanceDetail.Count == 4);
                Assert.Contains("Success: Thêm bảo dưỡng thành công", toasts);
            }
            finally
            {
                MessagingCenter.Unsubscribe<object, string>(this, DisplayMessage.ToastMessage);
            }
            // The new Air filter item is read from the list that was refreshed after the save.
            var saved = detail.ListMaintenanceVehicleDetail.ListMaintenanceDetail.Single(x => x.ServiceName == "Air filter");
            Assert.Equal(MaintenanceStatusTypes.NotDueYet, saved.MaintenanceStatus);
            // The visit was just recorded, so the item keeps the whole of its 10000 km norm.
            Assert.Equal(10000, saved.KmRemain);
        }

        [Fact]
        public async Task TheOnlyBarOfTheStatusChosenKeepsThatStatusWhenTapped()
        {
            var (app, list) = await OpenAsync();
            // Opens the status picker, a single-select combobox page.
            list.SelectMaintenanceStatusCommand.Execute();
            await Until(() => AppHost.Shown(app) is ComboboxPage);
            var statuses = Shown<ComboboxSingleSelectViewModel>(app);
            // Simulates the list's tap with a Syncfusion ItemTappedEventArgs wrapping the chosen
            // entry, as the control itself would raise it.
            statuses.SelectedValueCommand.Execute(new ItemTappedEventArgs(statuses.DataSearch.Single(x => x.Value == "Chưa đến hạn")));
            await Until(() => AppHost.Shown(app) is MaintenanceListPage);
            // Choosing a status only sets the filter; the search command reloads the overview,
            // leaving one vehicle and one bar.
            list.SearchDataCommand.Execute();
            await Until(() => list.ListMaintenanceVehicle.Count == 1 && list.ChartDataSource.Count == 1);

            // Keeps the current list reference so that the wait below can tell when the selection
            // has replaced it.
            var loaded = list.ListMaintenanceVehicle;
            // Selects the chart's only data point on the control itself, which reloads the list;
            // the asserts then check that the reload keeps the same status.
            AppHost.Shown(app).FindByName<Syncfusion.SfChart.XForms.SfChart>("chart").Series.Single().SelectedDataPointIndex = 0;
            await Until(() => list.ListMaintenanceVehicle != loaded);
            Assert.Equal(MaintenanceStatusTypes.NotDueYet, list.ListMaintenanceVehicle.Single().MaintenanceStatus);
            Assert.Equal("Chưa đến hạn", list.ChartDataSource.Single().MaintenanceStatus);
        }

        [Fact]
        public async Task AnItemIsEditedThenDeleted()
        {
            var (app, list) = await OpenAsync();
            var detail = await OpenVehicleAsync(app, list, "TAI-01", 3);
            var oil = detail.ListMaintenanceVehicleDetail.ListMaintenanceDetail.Single(x => x.ServiceName == "Engine oil change");
            Assert.Equal(MaintenanceStatusTypes.AlmostMaturity, oil.MaintenanceStatus);

            // Opens the edit page for the oil item, which is due soon at this point.
            detail.ViewDetailMaintenanceCommand.Execute(oil);
            await Until(() => AppHost.Shown(app) is MaintenanceUpdatePage);
            var update = Shown<MaintenanceUpdateViewModel>(app);
            // Waits for the loaded norm of 5000 km before editing, so the edits are not made
            // before the item has loaded.
            await Until(() => update.MaintenanceDetail.NormKm == 5000);
            // A longer norm and a later date: the item is no longer due soon.
            update.MaintenanceDetail.NormKm = 10000;
            update.MaintenanceDetail.NextMaintainDate = DateTime.Today.AddDays(100);
            update.SaveMaintenanceVehicleCommand.Execute();
            // The item is looked up again by name in the refreshed list rather than read through
            // the earlier oil reference.
            await Until(() => AppHost.Shown(app) is MaintenanceDetailPage && detail.ListMaintenanceVehicleDetail.ListMaintenanceDetail.Single(x => x.ServiceName == "Engine oil change").MaintenanceStatus == MaintenanceStatusTypes.NotDueYet);

            detail.ViewDetailMaintenanceCommand.Execute(detail.ListMaintenanceVehicleDetail.ListMaintenanceDetail.Single(x => x.ServiceName == "Engine oil change"));
            await Until(() => AppHost.Shown(app) is MaintenanceUpdatePage);
            update = Shown<MaintenanceUpdateViewModel>(app);
            // Waiting for the norm of 10000 confirms that the edit was saved and loaded back
            // before the delete runs.
            await Until(() => update.MaintenanceDetail.NormKm == 10000);
            update.DeleteMaintenanceVehicleCommand.Execute();
            // Deleting leaves 2 of the vehicle's original 3 items.
            await Until(() => AppHost.Shown(app) is MaintenanceDetailPage && detail.ListMaintenanceVehicleDetail.ListMaintenanceDetail.Count == 2);
        }

        [Fact]
        public async Task AVehiclesVisitsOfTheLast60DaysAreListedAndExportedToExcel()
        {
            var (app, list) = await OpenAsync();
            list.GetMaintenanceHistoryCommand.Execute();
            await Until(() => AppHost.Shown(app) is MaintenanceHistoryPage);
            var history = Shown<MaintenanceHistoryViewModel>(app);
            history.SelectVehicleCommand.Execute();
            await Until(() => AppHost.Shown(app) is VehicleLookUp);
            var picker = Shown<VehicleLookUpViewModel>(app);
            await Until(() => picker.ListVehicle.Any());
            picker.TapListVehicleCommand.Execute(new ItemTappedEventArgs(picker.ListVehicle.Single(x => x.PrivateCode == "TAI-01")));
            // The picker closes back to the history page; 1001 is TAI-01's vehicle id.
            await Until(() => AppHost.Shown(app) is MaintenanceHistoryPage && history.SelectedVehicle.VehicleId == 1001);

            // The brake check of 20 days ago; the oil change of 170 days ago is out of the range.
            history.SearchDataCommand.Execute();
            await Until(() => history.ListVehicleMaintenanceHistory.Count == 1);
            Assert.Equal("Brake check", history.ListVehicleMaintenanceHistory.Single().ServiceName);
            Assert.Contains(AppHost.Shown(app).Descendants().OfType<Label>(), x => x.Text == "Brake check");

            // Requests storage write permission first, because the export writes its file into
            // ExportFolder.
            await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageWrite>();
            // Going back one second allows for the resolution of file times, so a file written now
            // is not missed while older exports matching the same pattern are ignored.
            var before = DateTime.Now.AddSeconds(-1);
            history.ExportDataCommand.Execute();
            string file = null;
            // The assignment inside the condition keeps the path of the first matching file once
            // the poll succeeds.
            await Until(() => (file = Directory.GetFiles(SaveAndViewService.ExportFolder, "Báo cáo lịch sử bảo dưỡng_*.xlsx").FirstOrDefault(x => File.GetLastWriteTime(x) >= before)) != null);
            using var book = new XLWorkbook(file);
            var sheet = book.Worksheet(1);
            Assert.Equal("BÁO CÁO LỊCH SỬ BẢO DƯỠNG", sheet.Cell(1, 1).GetString());
            // Row 9 holds the first visit, with its ordinal "1" and the service name; the title
            // sits in row 1 above it.
            Assert.Equal(("1", "Brake check"), (sheet.Cell(9, 1).GetString(), sheet.Cell(9, 2).GetString()));
        }
    }
}
