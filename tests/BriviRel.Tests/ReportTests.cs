using System;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core.ViewModels.Archives.ActivityDetails;
using BriviRel.Core.Views;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xunit;

namespace BriviRel.Tests
{
    /// <summary>The trip and vehicle reports: opened from the menu, searched for a vehicle and a period, drilled into, exported.</summary>
    public class ReportTests
    {
        private static readonly DateTime Yesterday = DateTime.Today.AddDays(-1);

        [Fact]
        public async Task ActivityDetailsListTheTripsOfTheVehicleAndExportThem()
        {
            var (host, page, vm) = await ReportHost.OpenAsync<ActivityDetailsReportPage, ActivityDetailsReportViewModel>("ActivityDetailsReportPage");
            await host.PickVehicleAsync(vm.SelectVehicleCommand, ReportHost.Truck);
            await host.PickDateTimeAsync(vm.SelectFromDateCommand, Yesterday);
            await host.PickDateTimeAsync(vm.SelectToDateCommand, Yesterday.AddHours(23).AddMinutes(59));

            vm.SearchDataCommand.Execute();
            await ReportHost.Until(() => vm.ListDataSearch.Count > 0);

            Assert.Equal(new[] { "06:40", "08:30", "10:20" }, vm.ListDataSearch.Select(x => x.StartTimes.ToString(@"hh\:mm")));
            Assert.StartsWith("Kho Hà Đông", vm.ListDataSearch[0].StartAddress);
            Assert.Equal("Bù dữ liệu", vm.ListDataSearch[1].DataTypeStr);
            var taps = await ReportHost.CellTapsAsync(page.FindByName<SfDataGrid>("dataGrid"), 3);

            taps[1].Command.Execute(taps[1].Parameter);
            await ReportHost.Until(() => host.Shown is ActivityDetailsDetailReportPage);
            Assert.Same(vm.ListDataSearch[1], ((ActivityDetailsDetailReportViewModel)host.Shown.BindingContext).SelectedActivityDetails);

            var sheet = await ReportHost.ExportAsync(vm.ExportExcelCommand);
            Assert.Equal("Activity details report", sheet.Cell(1, 1).GetString());
            Assert.Equal("29C-123.45", sheet.Cell(5, 2).GetString());
            Assert.Equal("06:40 - 07:40", sheet.Cell(5, 4).GetString());
            Assert.Equal(3, sheet.RangeUsed().RowsUsed().Count() - 3);
        }
    }
}
