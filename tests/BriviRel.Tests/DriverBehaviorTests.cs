/*
 * Tests the driver-behaviour summary report by driving its view models the way the page would.
 * Each test opens the report from the menu through ReportHost and waits for the search the page
 * runs for its default period. It then sets a three-day period and runs SearchDataCommand. Every
 * search answers asynchronously, so each check first polls with ReportHost.Until for an exact
 * count. The last test follows one row through the detail list, its filter and the image page, all
 * tracked through host.Shown.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using BriviRel.Entities.Enums;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xunit;

namespace BriviRel.Tests
{
    /// <summary>The AI camera's driver-behaviour reports: the counts of a period from the menu, their detail, filter and images.</summary>
    public class DriverBehaviorTests
    {
        [Fact]
        public async Task TheSummaryCountsEachBehaviourPerDayAndVehicleOfThePeriod()
        {
            // host.Shown tracks the page on top of the navigation stack, so later steps read each
            // new page's view model from it.
            var (host, page, vm) = await ReportHost.OpenAsync<DriverBehaviorSummaryReportPage, DriverBehaviorSummaryReportViewModel>("DriverBehaviorSummaryReportPage");
            // The page searches its default period as it opens: that answer comes first.
            await ReportHost.Until(() => vm.ChartData.Count == 4);
            // After the default search the chart has its four points while the row list is still
            // empty, so the rows counted below come only from the explicit search.
            Assert.Empty(vm.ListDataSearch);
            vm.DateStart = DateTime.Today.AddDays(-2);
            // DateEnd is one second before tomorrow's midnight, which is today at 23:59:59, so the
            // period covers two days ago, yesterday and today.
            vm.DateEnd = DateTime.Today.AddDays(1).AddSeconds(-1);

            vm.SearchDataCommand.Execute();
            // This waits for exactly five rows, so a partly filled list is not read as the answer.
            await ReportHost.Until(() => vm.ListDataSearch.Count == 5);

            // The rows are compared as (vehicle, behaviour, count) tuples in the order the report
            // gives them; the tired-driving row counts two events.
            Assert.Equal(new[] { ("29B-111.22", AICAMEventType.UsingMobilePhone, 1), ("29C-123.45", AICAMEventType.TiredDriving, 2), ("29C-123.45", AICAMEventType.UsingMobilePhone, 1), ("29C-678.90", AICAMEventType.Distraction, 1), ("29C-123.45", AICAMEventType.Smoking, 1) },
                vm.ListDataSearch.Select(x => (x.VehicleName, x.BehaviorType, x.CountViolation)));
            Assert.Equal(DateTime.Today.AddDays(-2), vm.ListDataSearch[4].Date);
            // TotalViolate is the sum of the rows' counts, 1 + 2 + 1 + 1 + 1 = 6, and TotalDoze
            // equals the count of the one tired-driving row, 2.
            Assert.Equal((6, 2), (vm.TotalViolate, vm.TotalDoze));
        }

        [Fact]
        public async Task TheFiltersVehiclePickerLeavesOutTheVehiclesOutOfService()
        {
            var (host, page, vm) = await ReportHost.OpenAsync<DriverBehaviorSummaryReportPage, DriverBehaviorSummaryReportViewModel>("DriverBehaviorSummaryReportPage");
            // The online vehicle list must be loaded as well, because the filter's vehicle picker
            // draws its choices from it.
            await ReportHost.Until(() => vm.ChartData.Count == 4 && StaticSettings.ListVehicleOnline != null);
            vm.OpenFilterPageCommand.Execute();
            await ReportHost.Until(() => host.Shown is DriverBehaviorFilterPage);
            var filter = (DriverBehaviorFilterViewModel)host.Shown.BindingContext;
            // The filter view model fills Filter only after it is shown, so it is read only once
            // it is set.
            await ReportHost.Until(() => filter.Filter != null);

            // CON-01 has stopped its service (message 3) and AN-01 is hidden everywhere.
            filter.SelectListVehicleCommand.Execute();
            // DataSearch is read through ?. because it may not be set yet when the picker page
            // first appears.
            await ReportHost.Until(() => host.Shown.BindingContext is ComboboxPageMultiSelectViewModel picker && picker.DataSearch?.Count > 0);
            var vehicles = (ComboboxPageMultiSelectViewModel)host.Shown.BindingContext;
            // The codes are sorted before comparing, so the check does not depend on the order of
            // the picker list.
            Assert.Equal(new[] { "KHACH-01", "KHACH-02", "TAI-01", "TAI-02" }, vehicles.DataSearch.Select(x => x.Value).OrderBy(x => x));
        }

        [Fact]
        public async Task ARowOpensTheImagesOfItsDayVehicleAndBehaviourWhichTheFilterNarrowsBySpeedAndAnImageOpensItsPage()
        {
            var (host, page, vm) = await ReportHost.OpenAsync<DriverBehaviorSummaryReportPage, DriverBehaviorSummaryReportViewModel>("DriverBehaviorSummaryReportPage");
            await ReportHost.Until(() => vm.ChartData.Count == 4);
            vm.DateStart = DateTime.Today.AddDays(-2);
            vm.DateEnd = DateTime.Today.AddDays(1).AddSeconds(-1);
            vm.SearchDataCommand.Execute();
            await ReportHost.Until(() => vm.ListDataSearch.Count == 5 && StaticSettings.ListVehicleOnline != null);
            // CellTapsAsync collects the tap command and parameter of five grid cells, so a tap
            // can be fired as the grid would fire it.
            var taps = await ReportHost.CellTapsAsync(page.FindByName<SfDataGrid>("dataGrid"), 5);
            // The detail must not be hidden, or a row tap would not open the detail page.
            Assert.False(vm.IsHideBehaviorDetail);

            // Row 1: TAI-01's drowsiness of yesterday (row 0 is KHACH-01's phone call).
            taps[1].Command.Execute(taps[1].Parameter);
            // This wait allows up to 20000 ms.
            await AppHost.Until(() => host.Shown is DriverBehaviorDetailReportPage, 20000);
            var detail = (DriverBehaviorDetailReportViewModel)host.Shown.BindingContext;
            // The two images are the two tired-driving events that row 1 counted.
            await ReportHost.Until(() => detail.ListVehiceBehaviorImage.Count == 2);
            Assert.Equal(new[] { 85, 92 }, detail.ListVehiceBehaviorImage.Select(x => x.Speed));
            // The detail's filter takes its behaviour from the tapped row.
            Assert.Equal(AICAMEventType.TiredDriving, detail.Filter.BehaviorType);

            detail.OpenFilterPageCommand.Execute();
            await ReportHost.Until(() => host.Shown is DriverBehaviorFilterPage);
            var filter = (DriverBehaviorFilterViewModel)host.Shown.BindingContext;
            await ReportHost.Until(() => filter.Filter != null);
            // A minimum of 90 drops the 85 km/h image and keeps the 92 km/h one.
            filter.MinSpeed = 90;
            filter.SetFilterCommand.Execute();
            // This waits both for the return to the detail page and for its reload, since the old
            // two-image list is still there just after the filter closes.
            await ReportHost.Until(() => host.Shown is DriverBehaviorDetailReportPage && detail.ListVehiceBehaviorImage.Count == 1);
            Assert.Equal(92, detail.ListVehiceBehaviorImage[0].Speed);

            var list = host.Shown.Descendants().OfType<Syncfusion.ListView.XForms.SfListView>().Single();
            // The tap goes through the list's TapCommand with event arguments built from the item,
            // as a real tap on the row would.
            list.TapCommand.Execute(new Syncfusion.ListView.XForms.ItemTappedEventArgs(detail.ListVehiceBehaviorImage[0]));
            await ReportHost.Until(() => host.Shown is DriverBehaviorImagePage);
            var image = (DriverBehaviorImageViewModel)host.Shown.BindingContext;
            Assert.Equal(("29C-123.45", 92, "Ngủ gật", "Phạm Văn Đức"), (image.VehicleName, image.Speed, image.BehaviorName, image.DriverName));
            image.NextImageCommand.Execute();
            // With one image in the list, the next-image command leaves Index at 0.
            Assert.Equal(0, image.Index);
        }
    }
}
