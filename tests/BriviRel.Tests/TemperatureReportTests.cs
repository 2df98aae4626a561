/*
 * Checks the temperature chart and table against the report data of one truck. The chart refuses a
 * range longer than its limit and plots the truck's readings for a single day. A table built by
 * hand with the chart page's navigation then opens a row's detail and a new chart of that row's
 * day. ReportHost and AppHost provide the app and the waits, and toasts are read from
 * HeadlessPlatform.Shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using BriviRel.Core;
using BriviRel.Core.Resources;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using BriviRel.Entities.ResponeEntity;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Tests
{
    /// <summary>The temperature reports: opened from the menu, a vehicle and a day chosen, charted.</summary>
    public class TemperatureReportTests
    {
        [Fact]
        public async Task TheChartHoldsTheLoadTemperaturesOfTheVehicleOnOneDayOnly()
        {
            var (host, page, vm) = await ReportHost.OpenAsync<TemperatureChartPage, TemperatureChartViewModel>("TemperatureChartPage");
            // The chosen vehicle must be in vm.Vehicle before the dates are set.
            await host.PickVehicleAsync(vm.SelectVehicleReportCommand, ReportHost.Truck);
            Assert.Equal(ReportHost.Truck.VehicleId, vm.Vehicle.VehicleId);
            vm.FromDate = DateTime.Today.AddDays(-2);
            vm.ToDate = DateTime.Today.AddDays(-1).AddHours(23);
            // From two days back to 23:00 yesterday is over the limit, so GetDataCommand shows the
            // date-limit toast instead of loading.
            vm.GetDataCommand.Execute(null);
            Assert.Equal("Success: " + MobileResource.ReportTemperature_Chart_Message_Date_Limit, HeadlessPlatform.Shown.Last());

            // From yesterday 00:00 to 23:00 is within the limit, so the data loads.
            vm.FromDate = DateTime.Today.AddDays(-1);
            vm.GetDataCommand.Execute(null);
            var chart = page.Descendants().OfType<SfChart>().Single();
            // The series is added after the data arrives asynchronously, so the test waits on the
            // count.
            await ReportHost.Until(() => chart.Series.Count == 1);
            var series = Assert.IsType<SplineAreaSeries>(chart.Series[0]);
            var points = series.ItemsSource.Cast<TemperatureChartChartDisplay>().ToList();
            // 34 readings on that day, the first at 06:00 with a value of 4.5.
            Assert.Equal(34, points.Count);
            Assert.Equal((DateTime.Today.AddDays(-1).AddHours(6), 4.5f), (points[0].Time, points[0].Temperature));
        }

        /// <summary>
        /// The temperature table and a row's detail. Nothing in the app makes the table (README): it is made here as its
        /// constructor expects, with the navigation of the temperature chart that the home menu opens and the rows the
        /// server computes for the vehicle's day. A row's temperature opens its detail, its chart icon the chart of its day.
        /// </summary>
        [Fact]
        public async Task TheTableOpensARowsDetailAndTheChartOfItsDay()
        {
            var (app, server) = await VehicleOnlineTests.SignInAsync();
            var tab = (ViewModelBase)((MainPage)app.MainPage).CurrentPage.BindingContext;
            tab.PushMenuItemLookUpPageCommand.Execute(null);
            await ReportHost.Until(() => AppHost.Shown(app) is MenuItemLookUpPage);
            var menu = (MenuItemLookUpViewModel)AppHost.Shown(app).BindingContext;
            await ReportHost.Until(() => menu.ListMenuItems.Any());
            menu.SelectMenuItemCommand.Execute(new ItemTappedEventArgs(menu.ListMenuItems.Single(x => x.MenuKey == "TemperatureChartPage")));
            await ReportHost.Until(() => AppHost.Shown(app) is TemperatureChartPage);
            var chartPage = AppHost.Shown(app);
            using var client = new HttpClient();
            // Asks the report endpoint for the truck's rows from yesterday's midnight to one
            // second before today's, the same day the chart plots.
            var answer = await client.PostAsJsonAsync($"{server}api/report/temperature", new { CompanyID = StaticSettings.User.CompanyId, VehicleIDs = new[] { ReportHost.Truck.VehicleId }, FromDate = DateTime.Today.AddDays(-1), ToDate = DateTime.Today.AddSeconds(-1) });
            var rows = await answer.Content.ReadFromJsonAsync<List<TemperatureVehicleResponse>>();
            // The chart page's navigation service lets the row commands navigate in the same
            // stack.
            var table = new ReportTableTemperature(((ViewModelBase)chartPage.BindingContext).NavigationService, rows);
            await chartPage.Navigation.PushAsync(table);
            Assert.Equal(MobileResource.Get("ReportTemperature_Title_Table"), table.Title);

            // The row's temperature is the table's only Button; Single fails if more than one is
            // rendered.
            var temperature = table.Descendants().OfType<Button>().Single();
            Assert.Equal("4.5", temperature.Text);
            temperature.Command.Execute(temperature.CommandParameter);
            await ReportHost.Until(() => AppHost.Shown(app) is ReportDetailTemperaturePage);
            var detail = AppHost.Shown(app);
            // The detail shows yesterday from 06:00 to 12:00, each end in HH:mm dd/MM/yyyy form.
            Assert.Contains(detail.Descendants().OfType<Label>(), x => x.Text == $"{DateTime.Today.AddDays(-1).AddHours(6):HH:mm dd/MM/yyyy} - {DateTime.Today.AddDays(-1).AddHours(12):HH:mm dd/MM/yyyy}");
            Assert.Contains(detail.Descendants().OfType<Label>(), x => x.Text == rows[0].EndAddress);
            await ((ViewModelBase)detail.BindingContext).NavigationService.GoBackAsync();

            // The chart icon is the only tap gesture recognizer in the table.
            var chartIcon = table.Descendants().OfType<View>().SelectMany(x => x.GestureRecognizers).OfType<TapGestureRecognizer>().Single();
            chartIcon.Command.Execute(chartIcon.CommandParameter);
            // A new chart page must appear, not the one the menu opened.
            await ReportHost.Until(() => AppHost.Shown(app) is TemperatureChartPage && AppHost.Shown(app) != chartPage);
            var chart = (TemperatureChartViewModel)AppHost.Shown(app).BindingContext;
            await ReportHost.Until(() => chart.ChartSeries.Count == 1);
            // The new chart carries the row's vehicle and the same 34 points.
            Assert.Equal((ReportHost.Truck.VehicleId, 34), (chart.Vehicle.VehicleId, chart.ChartSeries[0].ItemsSource.Cast<object>().Count()));
        }
    }
}
