using System;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xunit;

namespace BriviRel.Tests
{
    /// <summary>The fuel reports: opened from the menu, searched for a vehicle and a period, drilled into, charted, exported.</summary>
    public class FuelReportTests
    {
        private static readonly DateTime TwoDaysAgo = DateTime.Today.AddDays(-2);

        [Fact]
        public async Task FuelsSummariesGiveEachDayOfTheVehicleInLitresWithItsDetail()
        {
            var (host, page, vm) = await ReportHost.OpenAsync<FuelsSummariesReportPage, FuelsSummariesReportPageViewModel>("FuelsSummariesReportPage");
            await host.PickVehicleAsync(vm.SelectVehicleCommand, ReportHost.Truck);
            await host.PickDateTimeAsync(vm.SelectFromDateCommand, TwoDaysAgo);
            await host.PickDateTimeAsync(vm.SelectToDateCommand, TwoDaysAgo.AddDays(1).AddHours(23).AddMinutes(59));

            vm.SearchDataCommand.Execute();
            var grid = page.FindByName<SfDataGrid>("dataGrid");
            await ReportHost.Until(() => grid.ItemsSource is System.Collections.IList { Count: 2 });

            Assert.Equal(new[] { 62.0, 80.0 }, vm.ListDataSearch.Select(x => x.FirstLits));
            Assert.Equal(62.0 - 56.13, vm.ListDataSearch[0].LiterConsumable, 2);
            Assert.Equal(0, vm.ListDataSearch[1].PourTotal);
            var taps = await ReportHost.CellTapsAsync(grid, 4);

            taps[2].Command.Execute(taps[2].Parameter);
            await ReportHost.Until(() => host.Shown is FuelsSummariesDetailReportPage);
            Assert.Same(vm.ListDataSearch[1], ((FuelsSummariesDetailViewModel)host.Shown.BindingContext).SelectedFuelsSummaries);

            var sheet = await ReportHost.ExportAsync(vm.ExportExcelCommand);
            Assert.Equal("29C-123.45", sheet.Cell(5, 2).GetString());
            Assert.Equal("80", sheet.Cell(6, 4).GetString());
        }
    }
}
