/*
 * Tests the fuel reports by opening each from the menu and choosing a vehicle and dates through
 * the picker helpers of ReportHost. Each test then runs the search and waits for a given number of
 * rows. Grid taps gathered by CellTapsAsync open the detail pages, whose view models are checked
 * to hold the very item that was tapped. The summary test also exports to Excel and reads cells
 * back, and the pour test goes on to the fuel chart of the pour.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core.Resources;
using BriviRel.Core.ViewModels;
using BriviRel.Entities;
using BriviRel.Core.Views;
using Syncfusion.SfChart.XForms;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace BriviRel.Tests
{
    /// <summary>The fuel reports: opened from the menu, searched for a vehicle and a period, drilled into, charted, exported.</summary>
    public class FuelReportTests
    {
        /// <summary>
        /// TwoDaysAgo is taken once, when the class is first used, so every test uses the same base
        /// date.
        /// </summary>
        private static readonly DateTime TwoDaysAgo = DateTime.Today.AddDays(-2);

        [Fact]
        public async Task FuelsSummariesGiveEachDayOfTheVehicleInLitresWithItsDetail()
        {
            var (host, page, vm) = await ReportHost.OpenAsync<FuelsSummariesReportPage, FuelsSummariesReportPageViewModel>("FuelsSummariesReportPage");
            await host.PickVehicleAsync(vm.SelectVehicleCommand, ReportHost.Truck);
            await host.PickDateTimeAsync(vm.SelectFromDateCommand, TwoDaysAgo);
            // The end is two days ago plus one day and 23:59, which is yesterday at 23:59, so the
            // period covers two days and gives two daily rows.
            await host.PickDateTimeAsync(vm.SelectToDateCommand, TwoDaysAgo.AddDays(1).AddHours(23).AddMinutes(59));

            vm.SearchDataCommand.Execute();
            var grid = page.FindByName<SfDataGrid>("dataGrid");
            // This waits on the grid's ItemsSource rather than the view model, so the grid is
            // bound before its cells are tapped.
            await ReportHost.Until(() => grid.ItemsSource is System.Collections.IList { Count: 2 });

            Assert.Equal(new[] { 62.0, 80.0 }, vm.ListDataSearch.Select(x => x.FirstLits));
            // The first day's consumption is its first litres minus 56.13, which is 5.87, compared
            // to two decimals.
            Assert.Equal(62.0 - 56.13, vm.ListDataSearch[0].LiterConsumable, 2);
            // The second day has no pour.
            Assert.Equal(0, vm.ListDataSearch[1].PourTotal);
            var taps = await ReportHost.CellTapsAsync(grid, 4);

            // Tap 2 belongs to the second row, as the check on the opened item shows.
            taps[2].Command.Execute(taps[2].Parameter);
            await ReportHost.Until(() => host.Shown is FuelsSummariesDetailReportPage);
            Assert.Same(vm.ListDataSearch[1], ((FuelsSummariesDetailViewModel)host.Shown.BindingContext).SelectedFuelsSummaries);

            // ExportAsync runs the export command and hands back the sheet. The vehicle code and
            // the second day's first litres are read as strings.
            var sheet = await ReportHost.ExportAsync(vm.ExportExcelCommand);
            Assert.Equal("TAI-01", sheet.Cell(5, 2).GetString());
            Assert.Equal("80", sheet.Cell(6, 4).GetString());
        }

        [Fact]
        public async Task FuelTotalsGiveEveryVehicleOfTheCompanyOverThePeriodWhenNoneIsChosen()
        {
            var (host, page, vm) = await ReportHost.OpenAsync<FuelsSummariesTotalReportPage, FuelsSummariesTotalReportViewModel>("FuelsSummariesTotalReportPage");
            await host.PickDateTimeAsync(vm.SelectFromDateCommand, TwoDaysAgo);
            // No vehicle is picked, so the search covers all of the company's vehicles.
            await host.PickDateTimeAsync(vm.SelectToDateCommand, TwoDaysAgo.AddDays(1).AddHours(23).AddMinutes(59));

            vm.SearchDataCommand.Execute();
            await ReportHost.Until(() => vm.ListDataSearch.Count == 3);

            Assert.Equal(new[] { "TAI-01", "TAI-02", "KHACH-01" }, vm.ListDataSearch.Select(x => x.PrivateCode));
            // Two mornings of the truck: 62 - 56.13 and 80 - 74.13 litres; the pour between them is not burnt.
            Assert.Equal(11.74, vm.ListDataSearch[0].SumLiterConsumable, 2);
            // One tap is collected for each of the three rows.
            var taps = await ReportHost.CellTapsAsync(page.FindByName<SfDataGrid>("dataGrid"), 3);

            taps[0].Command.Execute(taps[0].Parameter);
            await ReportHost.Until(() => host.Shown is FuelsSummariesTotalDetailReportPage);
            // The detail page gets the same row object, not a copy.
            Assert.Same(vm.ListDataSearch[0], ((FuelsSummariesTotalDetailViewModel)host.Shown.BindingContext).SelectedFuelsSummaries);
        }

        [Fact]
        public async Task PoursAreFoundWhereTheTankFillsAndTheirDetailOpensTheFuelChartOfTheDay()
        {
            var (host, page, vm) = await ReportHost.OpenAsync<PourFuelReportPage, PourFuelReportPageViewModel>("PourFuelReportPage");
            await host.PickVehicleAsync(vm.SelectVehicleCommand, ReportHost.Truck);
            // Starting from yesterday, the search only shows a no-data info message. The wait
            // watches the headless platform's last shown message for it.
            await host.PickDateTimeAsync(vm.SelectFromDateCommand, DateTime.Today.AddDays(-1));
            vm.SearchDataCommand.Execute();
            await ReportHost.Until(() => HeadlessPlatform.Shown.LastOrDefault() == "Info: " + MobileResource.Common_Message_NoData);
            Assert.Empty(vm.ListDataSearch);

            await host.PickDateTimeAsync(vm.SelectFromDateCommand, TwoDaysAgo);
            // The search is run again with the earlier start, two days ago.
            vm.SearchDataCommand.Execute();
            await ReportHost.Until(() => vm.ListDataSearch.Count == 1);
            var pour = vm.ListDataSearch[0];
            // The pour starts at yesterday 06:00 and adds 23.87 litres.
            Assert.Equal((DateTime.Today.AddDays(-1).AddHours(6), 23.87), (pour.StartTime, pour.ChangingFuel));
            var taps = await ReportHost.CellTapsAsync(page.FindByName<SfDataGrid>("dataGrid"), 1);

            taps[0].Command.Execute(taps[0].Parameter);
            await ReportHost.Until(() => host.Shown is PourFuelDetailReportPage);
            var detail = (PourFuelDetailReportPageViewModel)host.Shown.BindingContext;
            // The detail holds the tapped pour itself.
            Assert.Same(pour, detail.SelectedPourFuel);

            detail.ChartFuelCommand.Execute();
            await ReportHost.Until(() => host.Shown is ChartFuelReportPage);
            var series = (XyDataSeries)host.Shown.FindByName<SfChart>("chart").Series.Single();
            // The chart of the pour's day has 34 points, and its first point reads 80 litres.
            await ReportHost.Until(() => series.ItemsSource is System.Collections.IList { Count: 34 });
            Assert.Equal(80.0, ((ChartFuelModel)((System.Collections.IList)series.ItemsSource)[0]).NumberOfLiters);
        }
    }
}
