/*
 * Tests the drivers' KPI screens for a driver and for a manager. OpenFromMenuAsync signs in,
 * handles the driver's notice popups while sign-in is still running, and opens the ranking from
 * the menu. The driver tests go from the ranking list to the KPI tabbed page (overview, day and
 * month tabs). They check scores that follow from the seeded criteria scores and the day and date
 * navigation. The manager test opens another driver's ranking and day chart, which go through
 * RankNotDriverPage and KpiDriverChartPage instead.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ApiServer;
using BriviRel.Core;
using BriviRel.Core.ViewModels;
using BriviRel.Core.ViewModels.Kpi;
using BriviRel.Core.Views;
using GPSMobile.Core.Features;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using Xunit;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Tests
{
    /// <summary>The drivers' KPI, signed in at the stand-in server, whose scores come from its drivers' seeded trips and behaviour events.</summary>
    public class KpiDriverTests
    {
        /// <summary>
        /// Assert.IsType checks and casts the binding context of the shown page in one step.
        /// </summary>
        private static T Shown<T>(Application app) => Assert.IsType<T>(AppHost.Shown(app).BindingContext);

        /// <summary>
        /// Signs the user in as the login page does (reading the notices the driver gets at sign-in),
        /// opens the menu from the main page's vehicle tab and picks the item, which comes back to the tab.
        /// </summary>
        internal static async Task<Application> OpenFromMenuAsync(string userName, string password, string menuKey)
        {
            // Sign-in is started but not awaited. A driver's notice popups appear during sign-in
            // and must be closed before it can finish.
            var signIn = VehicleOnlineTests.SignInAsync(userName, password);
            if (userName == "driver")
            {
                // The first notice is saved to the cache, and then the second one is closed.
                await AppHost.Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is NotificationPopupWhenLogin, 5000);
                ((NotificationPopupWhenLoginViewModel)PopupNavigation.Instance.PopupStack.Last().BindingContext).SaveCacheCommand.Execute(null);
                await AppHost.Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is NotificationPopupAfterLogin, 5000);
                ((ViewModelBase)PopupNavigation.Instance.PopupStack.Last().BindingContext).ClosePageCommand.Execute(null);
            }
            var (app, _) = await signIn;
            // The menu is opened only once no popup is left on the stack.
            await AppHost.Until(() => PopupNavigation.Instance.PopupStack.Count == 0, 5000);
            await AppHost.OpenMenuItemAsync(app, menuKey);
            return app;
        }

        [Fact]
        public async Task ADriversRankingMenuShowsTheDriversDaysAndMonthsScoredFromTheirTrips()
        {
            var app = await OpenFromMenuAsync("driver", "Driver@2024", "RankDriverPage");
            await AppHost.Until(() => AppHost.Shown(app) is RankDriverPage, 5000);
            var rank = Shown<RankDriverPageViewModel>(app);
            await AppHost.Until(() => rank.ListMonth.Count > 0, 5000);

            // Today: 3 speedings and 2 harsh brakings on 120 km, 1 idling: 40, 80, 100, 100, 100.
            Assert.Equal("Hoàng Văn Em", rank.DriverName);
            var today = rank.ListDay.Single(x => x.Date == DateTime.Today);
            // Today's score is the mean of the five criteria: (40 + 80 + 100 + 100 + 100) / 5 =
            // 84.
            Assert.Equal(84, today.Score);
            Assert.Equal("Very good", today.Rank);
            // The list holds the month's days with trips. Yesterday counts only when it falls in
            // the current month, so the list has 2 days, or 1 on the first of the month.
            Assert.Equal(DateTime.Today.AddDays(-1).Month == DateTime.Today.Month ? 2 : 1, rank.ListDay.Count);
            var month = rank.ListMonth.Last();
            Assert.Equal(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), month.Date);
            // The month's score is the mean of its day scores rounded to one decimal; for example,
            // 84 today and 92 yesterday give 88.
            Assert.Equal(Math.Round(rank.ListDay.Average(x => x.Score), 1), month.Score);

            // A row's "View" opens the driver's KPI page on its overview, scored on today.
            rank.NavigateCommand.Execute(today);
            await AppHost.Until(() => AppHost.Shown(app) is KpiDriverMainPage, 5000);
            var main = (KpiDriverMainPage)AppHost.Shown(app);
            // The overview tab is the current page when the KPI page opens.
            var general = Assert.IsType<KpiDriverGeneralViewModel>(main.CurrentPage.BindingContext);
            // Point, Tutorial and Alert load separately, so the check waits for all three.
            await AppHost.Until(() => general.Point != null && general.Tutorial?.Count > 0 && general.Alert != null, 5000);
            Assert.Equal(("84", "Very good"), (general.Point.TotalScore, general.Point.TotalRank));
            // The name of the worst criterion is put in front, null is dropped, and Distinct keeps
            // it from being listed twice.
            Assert.Equal(new[] { "Speeding", "Harsh braking", "Idling" }, general.Point.ViolateInfos.Select(x => x.Name).Prepend(general.VioletInfoMaxValue?.Name).Where(x => x != null).Distinct());
            // Opening the KPI page sets the driver id in StaticSettings.
            Assert.Equal(5001, StaticSettings.DriverId);
            Assert.Equal(new[] { 1, 2, 3 }, general.Tutorial.Select(x => x.STT));
            Assert.StartsWith("Xe 29C-123.45", general.Alert.Content);

            // A tip plays its recording, the others wait until it ends.
            general.PlaySoundCommand.Execute(general.Tutorial[0]);
            // While one recording plays, the other tips are disabled; all of them are enabled
            // again when it ends.
            await AppHost.Until(() => general.Tutorial[0].IsPlaying, 5000);
            Assert.False(general.Tutorial[1].IsEnabled);
            await AppHost.Until(() => !general.Tutorial[0].IsPlaying && general.Tutorial.All(x => x.IsEnabled), 5000);

            // The day tab: the safe criteria 40, 80, 100 and the economical ones 100, 100.
            main.CurrentPage = main.Children.OfType<KpiDriverDayPage>().Single();
            var day = Assert.IsType<KpiDriverDayViewModel>(main.CurrentPage.BindingContext);
            await AppHost.Until(() => day.KpiDriverDataByDay != null, 5000);
            // Safe is (40 + 80 + 100) / 3 = 73.3 and economical is (100 + 100) / 2 = 100.
            Assert.Equal(("73.3", "100"), (day.EvaluationTypeSafe.TotalScore, day.EvaluationTypeSave.TotalScore));
            Assert.Equal(2, day.ChartSeriesSafe.Count);
            Assert.Equal(3, day.EvaluationTypeSafe.Evaluations.Count);

            // No day after today; the day before: 5 harsh accelerations on 200 km.
            day.SelectNextDateCommand.Execute();
            // The next-date command does not move past today.
            Assert.Equal(DateTime.Today, day.SelectedDate);
            day.SelectPreviousDateCommand.Execute();
            await AppHost.Until(() => day.KpiDriverDataByDay?.TotalScore == "92", 5000);
            // The day's total of 92 equals the mean over all five criteria, (3 × 100 + 2 × 80) /
            // 5.
            Assert.Equal(("100", "80"), (day.EvaluationTypeSafe.TotalScore, day.EvaluationTypeSave.TotalScore));

            // The month tab ranks the company's drivers on today; the driver's own row opens his day.
            main.CurrentPage = main.Children.OfType<KpiDriverMonthPage>().Single();
            var monthTab = Assert.IsType<KpiDriverMonthViewModel>(main.CurrentPage.BindingContext);
            await AppHost.Until(() => monthTab.ListRank.Count > 0 && monthTab.PointMe != null, 5000);
            // The company's drivers are listed by score, best first.
            Assert.Equal(new[] { "Phạm Văn Đức", "Hoàng Văn Em", "Vũ Thị Giang" }, monthTab.ListRank.Select(x => x.DriverName));
            Assert.Equal("Phạm Văn Đức", monthTab.UserRank1.DriverName);
            Assert.Equal(3, monthTab.ChartSeries.Count);
            Assert.Equal(84, monthTab.CurrentChartInfo.RankScore);
            // Only the signed-in driver's own row, the second, shows the view button.
            Assert.Equal(new[] { false, true, false }, monthTab.ListRank.Select(x => x.IsVisibleViewButton));
            // The day data is cleared so that the wait below can only pass on a fresh load.
            day.KpiDriverDataByDay = null;
            monthTab.PushDetailRankCommand.Execute(monthTab.ListRank[1]);
            // The tap on the driver's own row switches to the day tab and loads today, scored 84.
            await AppHost.Until(() => main.CurrentPage is KpiDriverDayPage && day.KpiDriverDataByDay != null, 5000);
            Assert.Equal("84", day.KpiDriverDataByDay.TotalScore);
        }

        [Fact]
        public async Task ADayWithoutTripsShowsNoDataBelowTheDateNavigationAndNoRanking()
        {
            var app = await OpenFromMenuAsync("driver", "Driver@2024", "RankDriverPage");
            await AppHost.Until(() => AppHost.Shown(app) is RankDriverPage, 5000);
            var rank = Shown<RankDriverPageViewModel>(app);
            await AppHost.Until(() => rank.ListMonth.Count > 0, 5000);
            rank.NavigateCommand.Execute(rank.ListDay.Single(x => x.Date == DateTime.Today));
            await AppHost.Until(() => AppHost.Shown(app) is KpiDriverMainPage, 5000);
            var main = (KpiDriverMainPage)AppHost.Shown(app);

            // Two days ago the driver has no trips: both tabs of the day say so under the date's arrows, which stay free to tap.
            main.CurrentPage = main.Children.OfType<KpiDriverDayPage>().Single();
            var day = Assert.IsType<KpiDriverDayViewModel>(main.CurrentPage.BindingContext);
            await AppHost.Until(() => day.KpiDriverDataByDay != null, 5000);
            // Each step back reloads the day; the second step reaches a day with no trips, whose
            // data is null.
            day.SelectPreviousDateCommand.Execute();
            await AppHost.Until(() => day.KpiDriverDataByDay?.TotalScore == "92", 5000);
            day.SelectPreviousDateCommand.Execute();
            await AppHost.Until(() => day.KpiDriverDataByDay == null, 5000);
            // The check covers both the safe and the economical tab of the day.
            foreach (var tab in main.CurrentPage.Descendants().OfType<ContentView>().Where(x => x is KpiDriverDaySafeTab || x is KpiDriverDaySaveTab))
            {
                // The casts expect each tab's content to be a ScrollView that holds a Grid of
                // rows.
                var rows = (Grid)((ScrollView)tab.Content).Content;
                // The navigation row is the child with a Frame whose tap runs the previous-date
                // command.
                var navigation = rows.Children.Single(x => x.Descendants().OfType<Frame>().Any(f => f.GestureRecognizers.OfType<TapGestureRecognizer>().Any(t => t.Command == day.SelectPreviousDateCommand)));
                // The no-data row is the visible child that holds an SVG image.
                var noData = rows.Children.Single(x => x.IsVisible && x.Descendants().OfType<FFImageLoading.Svg.Forms.SvgCachedImage>().Any());
                // The tab's type name is the failure message, so a failure names the tab.
                Assert.True(Grid.GetRow(noData) > Grid.GetRow(navigation), tab.GetType().Name);
            }

            // The ranking of yesterday, then of the day before, when no driver had trips: no one is listed or on the podium.
            main.CurrentPage = main.Children.OfType<KpiDriverMonthPage>().Single();
            var monthTab = Assert.IsType<KpiDriverMonthViewModel>(main.CurrentPage.BindingContext);
            await AppHost.Until(() => monthTab.ListRank.Count == 3, 5000);
            // With tab index 1 selected, each previous-date step moves the ranking back one day.
            monthTab.SelectedTabIndex = 1;
            monthTab.SelectPreviousDateCommand.Execute();
            await AppHost.Until(() => monthTab.ListRankOrigin?.Count == 2, 5000);
            monthTab.SelectPreviousDateCommand.Execute();
            // The first step back lists two drivers and the second lists none.
            await AppHost.Until(() => monthTab.ListRankOrigin?.Count == 0, 5000);
            Assert.Empty(monthTab.ListRank);
            // The podium entry still exists but has no driver name.
            Assert.Null(monthTab.UserRank1.DriverName);
        }

        [Fact]
        public async Task AManagerSeesTheCompanysDriversRankedAndOpensOnesScores()
        {
            // The manager signs in, so the ranking menu opens RankNotDriverPage.
            var app = await OpenFromMenuAsync("demo", "Fleet@2024", "RankDriverPage");
            await AppHost.Until(() => AppHost.Shown(app) is RankNotDriverPage, 5000);
            var ranking = Shown<RankNotDriverPageViewModel>(app);
            await AppHost.Until(() => ranking.ListRank.Count > 0, 5000);

            Assert.Equal(new[] { "Phạm Văn Đức", "Hoàng Văn Em", "Vũ Thị Giang" }, ranking.ListRank.Select(x => x.DriverName));
            // STT numbers the ranked drivers from 1.
            Assert.Equal(new[] { 1, 2, 3 }, ranking.ListRank.Select(x => x.STT));
            var last = ranking.ListRank.Last();
            Assert.Equal(48, last.AverageScore);
            Assert.Equal("Trung bình", last.AverageRank);

            // Picking a driver opens that driver's own ranking page.
            ranking.NavigateRankUserCommand.Execute(last);
            await AppHost.Until(() => AppHost.Shown(app) is RankDriverPage, 5000);
            var rank = Shown<RankDriverPageViewModel>(app);
            await AppHost.Until(() => rank.ListMonth.Count > 0, 5000);
            Assert.Equal("Vũ Thị Giang", rank.DriverName);
            // This driver has one day with trips this month, scored 48.
            Assert.Equal(48, rank.ListDay.Single().Score);

            // Another driver's "View" opens the day's criteria; the month's first day, with no trips, has none.
            rank.NavigateCommand.Execute(rank.ListDay.Single());
            // For another driver, "View" opens the day chart page rather than the tabbed KPI page.
            await AppHost.Until(() => AppHost.Shown(app) is KpiDriverChartPage, 5000);
            var day = Shown<KpiDriverChartViewModel>(app);
            await AppHost.Until(() => day.Evaluations.Count > 0, 5000);
            Assert.Equal("48", day.KpiDriverDataByDay.TotalScore);
            var speeding = day.Evaluations.Single(x => x.Name == "Speeding");
            // Six speedings in 50 km score 0, which is out of scale.
            Assert.Equal(("0", "Out of scale", "6 times in 50 km"), (speeding.Score, speeding.NameRank, speeding.Comment));
            // This part runs only after the first of the month, because on the first the month's
            // first day is today and does have trips.
            if (DateTime.Today.Day > 1)
            {
                await day.NavigationService.GoBackAsync();
                rank.NavigateCommand.Execute(rank.ListMonth.Last());
                // The wait needs a new chart view model that is no longer busy and has a title.
                // The previous one would otherwise pass the check at once.
                await AppHost.Until(() => AppHost.Shown(app).BindingContext is KpiDriverChartViewModel other && other != day && !other.IsBusy && other.Title != null, 5000);
                Assert.Null(Shown<KpiDriverChartViewModel>(app).KpiDriverDataByDay);
                // The month's first day, with no trips, has no day data and no criteria.
                Assert.Empty(Shown<KpiDriverChartViewModel>(app).Evaluations);
            }
        }
    }
}
