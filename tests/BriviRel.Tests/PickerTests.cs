/*
 * Checks the two shared calendar popups from the pages that open them: the date popup from paper
 * history and the month popup from the driver KPI month tab. Each test sets the picker control
 * inside the popup directly, as a tap would, and runs the popup view model's confirm command. It
 * then waits until the popup stack is empty and the caller holds the expected date. PopupAsync
 * waits for the topmost popup to be of the wanted type before casting it. ElementExtensions adds a
 * walk over an element and everything below it in the logical tree.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Controls;
using BriviRel.Core;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using BriviRel.Entities;
using GPSMobile.Core.Features;
using Rg.Plugins.Popup.Pages;
using Prism;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfCalendar.XForms;
using Xamarin.Forms;
using Xunit;

namespace BriviRel.Tests
{
    /// <summary>The shared date pickers, opened by their callers (the date-time popup: ReportHost.PickDateTimeAsync).</summary>
    public class PickerTests
    {
        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 10000);

        /// <summary>
        /// Waits until the last (topmost) entry of the popup stack is a T, then returns it. If
        /// another popup is on top, the wait goes on even when a T sits lower down.
        /// </summary>
        private static async Task<T> PopupAsync<T>() where T : PopupPage
        {
            await Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is T);
            return (T)PopupNavigation.Instance.PopupStack.Last();
        }

        [Fact]
        public async Task ThePaperHistorysDatePickerGivesTheDayTappedInTheCalendar()
        {
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            await AppHost.OpenMenuItemAsync(app, "PaperHistoriesPage");
            await Until(() => AppHost.Shown(app) is PaperHistoriesPage);
            var history = (PaperHistoriesViewModel)AppHost.Shown(app).BindingContext;

            history.SelectFromDateCommand.Execute(null);
            var popup = await PopupAsync<SelectDateCalendar>();
            // The calendar control is found by its XAML name "calendar", and three days before
            // today is set as its selected date.
            popup.FindByName<SfCalendar>("calendar").SelectedDate = DateTime.Today.AddDays(-3);
            ((SelectDateCalendarViewModel)popup.BindingContext).AggreeCommand.Execute();

            // The popup must both hand the chosen day to FromDate and close; an empty popup stack
            // shows that nothing is left open.
            await Until(() => history.FromDate == DateTime.Today.AddDays(-3) && !PopupNavigation.Instance.PopupStack.Any());
        }

        [Fact]
        public async Task TheKpiMonthPickerGivesTheFirstDayOfTheMonthAndRefusesALaterMonth()
        {
            // Signs in as the driver account and opens the rank page from the home menu. Tapping
            // the first day row then leads to the KPI main page, whose month tab is selected by
            // hand below.
            var app = await KpiDriverTests.OpenFromMenuAsync("driver", "Driver@2024", "RankDriverPage");
            await Until(() => AppHost.Shown(app) is RankDriverPage);
            var rank = (RankDriverPageViewModel)AppHost.Shown(app).BindingContext;
            await Until(() => rank.ListDay.Count > 0);
            rank.NavigateCommand.Execute(rank.ListDay[0]);
            await Until(() => AppHost.Shown(app) is KpiDriverMainPage);
            var main = (KpiDriverMainPage)AppHost.Shown(app);
            main.CurrentPage = main.Children.OfType<KpiDriverMonthPage>().Single();
            var month = (KpiDriverMonthViewModel)main.CurrentPage.BindingContext;
            // The first day of the current month, the base for both picks below.
            var thisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            // Opens the month popup and checks that it starts on the month already selected. It
            // then sets the popup's month and year columns to those of value, confirms, and waits
            // for the popup to close.
            async Task PickAsync(DateTime value)
            {
                month.SelectDateCommand.Execute();
                var popup = await PopupAsync<SelectMonthCalendar>();
                var picker = popup.FindByName<CustomMonthPicker>("date");
                // The picker's selection is a two-item collection: the month as an "MM" string and
                // the year as a "yyyy" string, both taken from the view model's current
                // SelectedDatePointMe.
                Assert.Equal(new object[] { month.SelectedDatePointMe.ToString("MM"), month.SelectedDatePointMe.ToString("yyyy") }, ((ObservableCollection<object>)picker.SelectedItem).ToArray());
                picker.SelectedItem = new ObservableCollection<object> { value.ToString("MM"), value.ToString("yyyy") };
                ((SelectMonthCalendarViewModel)popup.BindingContext).IgreeSelectedTimeCommand.Execute();
                await Until(() => !PopupNavigation.Instance.PopupStack.Any());
            }

            // Worked case: the value is nine days past the first of the month two months back, but
            // only "MM" and "yyyy" reach the picker. The result is therefore the first day of that
            // month, thisMonth.AddMonths(-2).
            await PickAsync(thisMonth.AddMonths(-2).AddDays(9));
            Assert.Equal(thisMonth.AddMonths(-2), month.SelectedDatePointMe);
            // Next month lies after the current month and is refused, so SelectedDatePointMe stays
            // at the month picked before.
            await PickAsync(thisMonth.AddMonths(1));
            Assert.Equal(thisMonth.AddMonths(-2), month.SelectedDatePointMe);
        }
    }

    internal static class ElementExtensions
    {
        /// <summary>The element and all elements under it.</summary>
        public static System.Collections.Generic.IEnumerable<Element> LogicalChildren(this Element element)
        {
            yield return element;
            // Each child goes through the same method, so a child is yielded before its own
            // children and the order is depth first. Every level of depth nests one more iterator.
            foreach (var child in ((IElementController)element).LogicalChildren.SelectMany(LogicalChildren))
            {
                yield return child;
            }
        }
    }
}
