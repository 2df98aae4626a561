/*
 * Opens the driver behaviour summary report through ReportHost, then its multi-select driver
 * picker. It checks that a driver ticked before a search stays ticked when the search narrows the
 * list, and that confirming hands both names back to the report. Reopening the picker then lists
 * the ticked drivers at the top.
 */
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using Xamarin.Forms;
using Xunit;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Tests
{
    /// <summary>The shared pickers as their callers open them (the single-select one: VehicleHideTests' hide modes).</summary>
    public class ComboboxTests
    {
        [Fact]
        public async Task TheBehaviourReportsDriverPickerKeepsTheDriversTickedUnderASearchAndListsThemFirstNextTime()
        {
            var (host, _, report) = await ReportHost.OpenAsync<DriverBehaviorSummaryReportPage, DriverBehaviorSummaryReportViewModel>("DriverBehaviorSummaryReportPage");
            // The chart's four entries show the report has loaded before the picker is opened.
            await ReportHost.Until(() => report.ChartData.Count == 4);
            async Task<ComboboxPageMultiSelectViewModel> PickAsync()
            {
                report.SelectDriverCommand.Execute();
                // Waits for both the picker on top and more than two items; the ?. lets the wait
                // run while DataSearch is still null.
                await ReportHost.Until(() => host.Shown.BindingContext is ComboboxPageMultiSelectViewModel picker && picker.DataSearch?.Count > 2);
                return (ComboboxPageMultiSelectViewModel)host.Shown.BindingContext;
            }

            var drivers = await PickAsync();
            // Each item's Value is a prefix, " - ", then the driver's name, so the name is matched
            // at its end.
            drivers.SelectedValueCommand.Execute(new ItemTappedEventArgs(drivers.DataSearch.Single(x => x.Value.EndsWith("Trần Văn Bình"))));
            // A lowercase, unaccented search narrows the list to a single driver.
            drivers.SearchValueCommmand.Execute(new TextChangedEventArgs("", "phuc"));
            await ReportHost.Until(() => drivers.DataSearch.Count == 1);
            drivers.SelectedValueCommand.Execute(new ItemTappedEventArgs(drivers.DataSearch.Single()));
            drivers.ConfirmCommand.Execute(null);
            await ReportHost.Until(() => host.Shown is DriverBehaviorSummaryReportPage && report.SelectedDriverText != null);
            // Sorting the split names makes the check independent of the order the report joins
            // them in.
            Assert.Equal(new[] { "Dương Văn Phúc", "Trần Văn Bình" }, report.SelectedDriverText.Split(", ").OrderBy(x => x));

            drivers = await PickAsync();
            // Take(2) keeps the first two items, and both must be ticked, so the drivers chosen
            // earlier lead the list.
            Assert.Equal(new[] { "Dương Văn Phúc", "Trần Văn Bình" }, drivers.DataSearch.Take(2).Where(x => x.IsSelected).Select(x => x.Value.Split(" - ")[1]).OrderBy(x => x));
        }
    }
}
