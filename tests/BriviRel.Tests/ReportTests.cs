/*
 * Drives each trip and vehicle report as a user would, through ReportHost: it opens the report
 * from the main page by its menu key, picks a vehicle and a period in their popups, runs the
 * search, then checks the rows the view model holds. Several tests then run a grid cell's bound
 * tap command and check that the detail page receives the very row object. Two tests export and
 * read the written worksheet. SearchYesterdayAsync and SearchAllYesterdayAsync hold the shared
 * steps and reach the commands through dynamic, because the view models share only ViewModelBase.
 * Each test signs in and opens its report afresh.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using BriviRel.Core.ViewModels.Archives.ActivityDetails;
using BriviRel.Core.ViewModels.Report.Machine;
using BriviRel.Core.ViewModels.Report.QCVN31Speed;
using BriviRel.Core.ViewModels.Report.SignalLoss;
using BriviRel.Core.ViewModels.Report.SpeedOvers;
using BriviRel.Core.ViewModels.Report.StationDetails;
using BriviRel.Core.ViewModels.Report.StopParking;
using BriviRel.Core.ViewModels.Report.TransportBusiness;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views.Report.StationDetails;
using BriviRel.Core.Views.Report.TransportBusiness;
using BriviRel.Core.Views;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xunit;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Tests
{
    /// <summary>The trip and vehicle reports: opened from the menu, searched for a vehicle and a period, drilled into, exported.</summary>
    public class ReportTests
    {
        /// <summary>
        /// Set once, when the class is first used, to midnight of the day before; searches run from
        /// this value to Yesterday.AddHours(23).AddMinutes(59), which is 23:59 of the same day.
        /// </summary>
        private static readonly DateTime Yesterday = DateTime.Today.AddDays(-1);

        [Fact]
        public async Task ActivityDetailsListTheTripsOfTheVehicleAndExportThem()
        {
            var (host, page, vm) = await ReportHost.OpenAsync<ActivityDetailsReportPage, ActivityDetailsReportViewModel>("ActivityDetailsReportPage");
            await host.PickVehicleAsync(vm.SelectVehicleCommand, ReportHost.Truck);
            await host.PickDateTimeAsync(vm.SelectFromDateCommand, Yesterday);
            await host.PickDateTimeAsync(vm.SelectToDateCommand, Yesterday.AddHours(23).AddMinutes(59));

            vm.SearchDataCommand.Execute();
            // The search fills ListDataSearch asynchronously, so the test polls until a row
            // arrives instead of reading the list at once; ReportHost.Until gives up at its 20000
            // limit.
            await ReportHost.Until(() => vm.ListDataSearch.Count > 0);

            // StartTimes is formatted with a TimeSpan pattern, where the colon must be escaped;
            // the DateTime fields in the other tests use HH:mm instead.
            Assert.Equal(new[] { "06:40", "08:30", "10:20" }, vm.ListDataSearch.Select(x => x.StartTimes.ToString(@"hh\:mm")));
            Assert.StartsWith("Kho Hà Đông", vm.ListDataSearch[0].StartAddress);
            Assert.Equal("Bù dữ liệu", vm.ListDataSearch[1].DataTypeStr);
            // Waits until exactly three taps with both a command and a parameter exist in the
            // grid's logical tree; their order matches the rows, as the Assert.Same below confirms
            // for the second one.
            var taps = await ReportHost.CellTapsAsync(page.FindByName<SfDataGrid>("dataGrid"), 3);

            taps[1].Command.Execute(taps[1].Parameter);
            await ReportHost.Until(() => host.Shown is ActivityDetailsDetailReportPage);
            // Assert.Same requires the detail view model to hold the very row object from the
            // list, not an equal copy.
            Assert.Same(vm.ListDataSearch[1], ((ActivityDetailsDetailReportViewModel)host.Shown.BindingContext).SelectedActivityDetails);

            // ExportAsync takes the newest .xlsx in the export folder written from one second
            // before the call onward, and opens its first sheet.
            var sheet = await ReportHost.ExportAsync(vm.ExportExcelCommand);
            Assert.Equal("Activity details report", sheet.Cell(1, 1).GetString());
            Assert.Equal("TAI-01", sheet.Cell(5, 2).GetString());
            Assert.Equal("06:40 - 07:40", sheet.Cell(5, 4).GetString());
            // The sheet has three used rows besides the data, so the number of trips is the used
            // rows minus 3; for example, 6 used rows give the 3 trips searched above.
            Assert.Equal(3, sheet.RangeUsed().RowsUsed().Count() - 3);
        }

        /// <summary>Opens the report by its menu key, picks the truck and yesterday, searches, and waits for the rows.</summary>
        private static async Task<(ReportHost Host, TPage Page, TViewModel ViewModel)> SearchYesterdayAsync<TPage, TViewModel>(string menuKey)
            where TPage : Page
            where TViewModel : BriviRel.Core.ViewModels.ViewModelBase
        {
            var (host, page, vm) = await ReportHost.OpenAsync<TPage, TViewModel>(menuKey);
            // The view models share only ViewModelBase, so their commands and ListDataSearch are
            // reached through dynamic; a misspelled member fails only when the test runs.
            dynamic report = vm;
            // With a dynamic argument, this call and its await are bound at run time.
            await host.PickVehicleAsync(report.SelectVehicleCommand, ReportHost.Truck);
            await host.PickDateTimeAsync(report.SelectFromDateCommand, Yesterday);
            await host.PickDateTimeAsync(report.SelectToDateCommand, Yesterday.AddHours(23).AddMinutes(59));
            report.SearchDataCommand.Execute();
            await ReportHost.Until(() => report.ListDataSearch.Count > 0);
            return (host, page, vm);
        }

        [Fact]
        public async Task SpeedOversListTheRunsAboveTheLimitAndOpenOne()
        {
            var (host, page, vm) = await SearchYesterdayAsync<SpeedOversReportPage, SpeedOversReportViewModel>("SpeedOversReportPage");

            // StartTime here is a DateTime, so HH:mm gives the 24-hour clock time.
            Assert.Equal(new[] { "07:00", "08:40", "10:40" }, vm.ListDataSearch.Select(x => x.StartTime.ToString("HH:mm")));
            Assert.Equal(new[] { 92, 88, 95 }, vm.ListDataSearch.Select(x => x.Vmax));
            // SpeedOverTotalTime is already text, so it is compared as the string the view model
            // built.
            Assert.Equal("00:20", vm.ListDataSearch[2].SpeedOverTotalTime);
            var taps = await ReportHost.CellTapsAsync(page.FindByName<SfDataGrid>("dataGrid"), 3);

            taps[2].Command.Execute(taps[2].Parameter);
            await ReportHost.Until(() => host.Shown is SpeedOversDetailReportPage);
            Assert.Same(vm.ListDataSearch[2], ((SpeedOversDetailReportViewModel)host.Shown.BindingContext).SelectedSpeedOvers);
        }

        [Fact]
        public async Task SignalLossListTheGapsOfTheDeviceAndOpenOne()
        {
            var (host, page, vm) = await SearchYesterdayAsync<SignalLossReportPage, SignalLossReportViewModel>("SignalLossReportPage");

            // Assert.Single fails when the search returns no gap or more than one, and otherwise
            // returns the single gap.
            var gap = Assert.Single(vm.ListDataSearch);
            Assert.Equal("08:50", gap.StartTime.ToString("HH:mm"));
            Assert.Equal(TimeSpan.FromMinutes(40), gap.TotalTimes);
            // The whole page is searched here rather than a named grid, so the count covers every
            // tap with a command and a parameter anywhere in the page's logical tree.
            var taps = await ReportHost.CellTapsAsync(page, 1);

            taps[0].Command.Execute(taps[0].Parameter);
            await ReportHost.Until(() => host.Shown is SignalLossReportDetailPage);
            Assert.Same(gap, ((SignalLossReportDetailViewModel)host.Shown.BindingContext).SelectedSignalLoss);
        }

        [Fact]
        public async Task MachineListTheRunsWithTheEngineOnAndOpenOne()
        {
            var (host, page, vm) = await SearchYesterdayAsync<MachineVehicleReport, MachineVehicleReportViewModel>("MachineVehicleReport");

            Assert.Equal(new[] { "06:30", "08:20" }, vm.ListDataSearch.Select(x => x.StartTime.ToString("HH:mm")));
            // NumberMinutesTurn is text, so it is compared as strings.
            Assert.Equal(new[] { "01:20", "03:20" }, vm.ListDataSearch.Select(x => x.NumberMinutesTurn));
            var taps = await ReportHost.CellTapsAsync(page, 2);

            taps[1].Command.Execute(taps[1].Parameter);
            await ReportHost.Until(() => host.Shown is MachineDetailVehicleReport);
            Assert.Same(vm.ListDataSearch[1], ((MachineDetailVehicleReportViewModel)host.Shown.BindingContext).SelectMachineDetail);
        }

        [Fact]
        public async Task StopParkingListTheStopsWithTheEngineMinutesAndOpenOne()
        {
            var (host, page, vm) = await SearchYesterdayAsync<StopParkingVehicleReportPage, StopParkingVehicleReportViewModel>("StopParkingVehicleReportPage");

            Assert.Equal(new[] { "06:00", "07:40", "09:30", "11:40" }, vm.ListDataSearch.Select(x => x.StartTime.ToString("HH:mm")));
            // StopParkingTime is text that includes seconds, while the engine minutes are a plain
            // number.
            Assert.Equal("00:50:00", vm.ListDataSearch[1].StopParkingTime);
            Assert.Equal(20, vm.ListDataSearch[1].MinutesOfManchineOn);
            var taps = await ReportHost.CellTapsAsync(page, 4);

            taps[1].Command.Execute(taps[1].Parameter);
            await ReportHost.Until(() => host.Shown is StopParkingVehicleDetailReportPage);
            Assert.Same(vm.ListDataSearch[1], ((StopParkingVehicleDetailReportViewModel)host.Shown.BindingContext).SelectedStopParking);

            // TAI-02 has no load-temperature sensor: its stops come with no temperature.
            await ((StopParkingVehicleDetailReportViewModel)host.Shown.BindingContext).NavigationService.GoBackAsync();
            // Only VehicleId is set, because PickVehicleAsync finds the look-up row by that id
            // alone.
            await host.PickVehicleAsync(vm.SelectVehicleCommand, new BriviRel.Entities.Vehicle { VehicleId = 1002 });
            vm.SearchDataCommand.Execute();
            // The test polls because the search runs asynchronously; the count of 3 also tells the
            // new list apart from the 4 rows of the first vehicle, so leftover rows cannot pass.
            await ReportHost.Until(() => vm.ListDataSearch.Count == 3 && vm.ListDataSearch.All(x => x.Temperature == null));
        }

        [Fact]
        public async Task Qcvn31SpeedListTheSpeedOfEveryPositionSent()
        {
            var (_, _, vm) = await SearchYesterdayAsync<QCVN31SpeedReportPage, QCVN31SpeedReportViewModel>("QCVN31SpeedReportPage");

            // The count of 34 pins the length of the whole day's list.
            Assert.Equal(34, vm.ListDataSearch.Count);
            // The tuples compare field by field: the seventh row must be at 07:00 yesterday with a
            // speed of 85.
            Assert.Equal((Yesterday.AddHours(7), 85), (vm.ListDataSearch[6].DT, vm.ListDataSearch[6].Velocities));
        }

        /// <summary>Opens the report by its menu key and searches all the company's vehicles yesterday.</summary>
        private static async Task<(ReportHost Host, TPage Page, TViewModel ViewModel)> SearchAllYesterdayAsync<TPage, TViewModel>(string menuKey)
            where TPage : Page
            where TViewModel : ViewModelBase
        {
            var (host, page, vm) = await ReportHost.OpenAsync<TPage, TViewModel>(menuKey);
            dynamic report = vm;
            await host.PickDateTimeAsync(report.SelectFromDateCommand, Yesterday);
            await host.PickDateTimeAsync(report.SelectToDateCommand, Yesterday.AddHours(23).AddMinutes(59));
            report.SearchDataCommand.Execute();
            await ReportHost.Until(() => report.ListDataSearch.Count > 0);
            return (host, page, vm);
        }

        [Fact]
        public async Task StationDetailsListTheStaysAtTheStationsAndOpenTheRoute()
        {
            var (host, page, vm) = await SearchAllYesterdayAsync<StationDetailsPage, StationDetailsViewModel>("StationDetailsPage");

            Assert.Equal(9, vm.ListDataSearch.Count);
            // Checks the name, arrival and departure of the second stay together as one tuple.
            Assert.Equal(("Bến xe Mỹ Đình", "07:40", "08:40"), (vm.ListDataSearch[1].Name, vm.ListDataSearch[1].TimeInStation.ToString("HH:mm"), vm.ListDataSearch[1].TimeOutStation.ToString("HH:mm")));
            // Distinct keeps the order of first appearance and Assert.Equal compares the sequences
            // in order, so the vehicles without a video camera must first appear in exactly this
            // order.
            Assert.Equal(new[] { "TAI-02", "KHACH-01" }, vm.ListDataSearch.Where(x => !x.IsVideoCam).Select(x => x.PrivateCode).Distinct());
            // Waits for 18 taps, twice the 9 rows; the route taps are among them.
            var taps = await ReportHost.CellTapsAsync(page, 18);

            // Equals(object, object) compares the boxed parameter with a boxed int, so a parameter
            // of another numeric type would not match; the route tap is found by its command and
            // parameter, not by its place in the array.
            var route = taps.First(t => t.Command == vm.PushToViewRouteCommand && Equals(t.Parameter, 2));
            route.Command.Execute(route.Parameter);
            await ReportHost.Until(() => host.Shown is RoutePage);
            // The route page receives the vehicle with id 1001, the truck used in the other
            // reports.
            Assert.Equal(1001, ((RouteViewModel)host.Shown.BindingContext).Vehicle.VehicleId);
        }

        [Fact]
        public async Task TransportBusinessListTheTripsNarrowedByTheDetailedFilterAndExportThem()
        {
            var (host, _, vm) = await SearchAllYesterdayAsync<TransportBusinessPage, TransportBusinessViewModel>("TransportBusinessPage");
            // Six trips before filtering, so the later drop to two shows that the filter was
            // applied.
            Assert.Equal(6, vm.ListDataSearch.Count);

            vm.PushDetailedFilterCommand.Execute();
            await ReportHost.Until(() => host.Shown is DetailedFilterPage);
            var filter = (DetailedFilterViewModel)host.Shown.BindingContext;
            filter.PushLandmarkCommandStart.Execute();
            await ReportHost.Until(() => host.Shown is ComboboxPage);
            var stations = (ComboboxSingleSelectViewModel)host.Shown.BindingContext;
            // The station is chosen by its shown value; Single fails if it is missing or listed
            // twice.
            stations.SelectedValueCommand.Execute(new ItemTappedEventArgs(stations.DataSearch.Single(x => x.Value == "Bến xe Mỹ Đình")));
            // Waits both for the choice to reach the filter and for the combobox to close, so the
            // filter page is on top again before it is used.
            await ReportHost.Until(() => filter.SelectedLocationStart != null && host.Shown is DetailedFilterPage);
            // The flag is set before ExcuteFilterCommand so that the filter runs with it on.
            filter.ISCheckAddress = true;
            filter.ExcuteFilterCommand.Execute();
            // Filtering returns to the report page and narrows the trips from six to two.
            await ReportHost.Until(() => host.Shown is TransportBusinessPage && vm.ListDataSearch.Count == 2);

            Assert.Equal("Bến xe Mỹ Đình - KCN Thăng Long", vm.ListDataSearch[0].Router);
            var sheet = await ReportHost.ExportAsync(vm.ExportExcelCommand);
            // The sheet's title cell carries the report title as the view model holds it.
            Assert.Equal(vm.Title, sheet.Cell(1, 1).GetString());
            Assert.Equal("Bến xe Mỹ Đình - KCN Thăng Long", sheet.Cell(5, 3).GetString());
            // The layout is the same as in the activity export: the used rows minus the three
            // non-data rows leave the 2 filtered trips.
            Assert.Equal(2, sheet.RangeUsed().RowsUsed().Count() - 3);
        }

        [Fact]
        public async Task ASearchWithoutVehicleIsRefusedAndAPeriodWithoutDataSaysSo()
        {
            // Collects the toast texts sent through MessagingCenter, in the order they arrive.
            var toasts = new System.Collections.Generic.List<string>();
            // MessagingCenter is static, so the subscription would outlive the test; the finally
            // block removes it even when an assertion fails.
            MessagingCenter.Subscribe<object, string>(this, DisplayMessage.ToastMessage, (sender, message) => toasts.Add(message));
            try
            {
                var (host, _, vm) = await ReportHost.OpenAsync<SignalLossReportPage, SignalLossReportViewModel>("SignalLossReportPage");

                // No vehicle has been picked yet, so the search is refused with an error toast.
                vm.SearchDataCommand.Execute();
                await ReportHost.Until(() => toasts.Count == 1);
                Assert.Equal("Error: " + MobileResource.Common_Message_PleaseSelectVehicle, toasts[0]);

                await host.PickVehicleAsync(vm.SelectVehicleCommand, ReportHost.Truck);
                // A one-day span ten days back: if today is day D, the period runs from D-11 at
                // 00:00 to D-10 at 00:00, a period with no data.
                await host.PickDateTimeAsync(vm.SelectFromDateCommand, Yesterday.AddDays(-10));
                await host.PickDateTimeAsync(vm.SelectToDateCommand, Yesterday.AddDays(-9));
                vm.SearchDataCommand.Execute();
                await ReportHost.Until(() => toasts.Count == 2);
                Assert.Equal("Info: " + MobileResource.Common_Message_NoData, toasts[1]);
                // The list stays empty after a search that finds no data.
                Assert.Empty(vm.ListDataSearch);
            }
            finally
            {
                MessagingCenter.Unsubscribe<object, string>(this, DisplayMessage.ToastMessage);
            }
        }
    }
}
