using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core;
using BriviRel.Core.Resources;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace BriviRel.Tests
{
    /// <summary>The temperature reports: opened from the menu, a vehicle and a day chosen, charted.</summary>
    public class TemperatureReportTests
    {
        [Fact]
        public async Task TheChartHoldsTheLoadTemperaturesOfTheVehicleOnOneDayOnly()
        {
            var (host, page, vm) = await ReportHost.OpenAsync<TemperatureChartPage, TemperatureChartViewModel>("TemperatureChartPage");
            await host.PickVehicleAsync(vm.SelectVehicleReportCommand, ReportHost.Truck);
            Assert.Equal(ReportHost.Truck.VehicleId, vm.Vehicle.VehicleId);
            vm.FromDate = DateTime.Today.AddDays(-2);
            vm.ToDate = DateTime.Today.AddDays(-1).AddHours(23);
            vm.GetDataCommand.Execute(null);
            Assert.Equal("Success: " + MobileResource.ReportTemperature_Chart_Message_Date_Limit, HeadlessPlatform.Shown.Last());

            vm.FromDate = DateTime.Today.AddDays(-1);
            vm.GetDataCommand.Execute(null);
            var chart = page.Descendants().OfType<SfChart>().Single();
            await ReportHost.Until(() => chart.Series.Count == 1);
            var series = Assert.IsType<SplineAreaSeries>(chart.Series[0]);
            var points = ((IEnumerable)series.ItemsSource).Cast<TemperatureChartChartDisplay>().ToList();
            Assert.Equal(34, points.Count);
            Assert.Equal((DateTime.Today.AddDays(-1).AddHours(6), 4.5f), (points[0].Time, points[0].Temperature));
        }
    }
}
