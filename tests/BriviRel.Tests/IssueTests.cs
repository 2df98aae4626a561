/*
 * Tests the issue list opened from the home menu: its first load, a tap into one issue, a wider
 * date range, paging, favourites and search. OpenAsync waits for the three issues of the default
 * period, so each test starts from the same list. Dates are changed through the date-picker
 * helper, which makes the list reload. Extra issues are created by calling the support service
 * from the host's container, so paging has more than one page to show.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core;
using BriviRel.Core.ViewModels;
using BriviRel.Core.ViewModels.Issue;
using BriviRel.Core.Views;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Ioc;
using Xunit;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace BriviRel.Tests
{
    /// <summary>The issue list of the home menu ("ListIssuePage"), signed in as demo at the stand-in server.</summary>
    public class IssueTests
    {
        /// <summary>Opens the list by its menu key and waits for the server's issues of the last seven days.</summary>
        private static async Task<(ReportHost Host, ListIssuePage Page, ListIssueViewModel Issues)> OpenAsync()
        {
            var (host, page, issues) = await ReportHost.OpenAsync<ListIssuePage, ListIssueViewModel>("ListIssuePage");
            // Waiting for exactly three issues makes sure the first load has finished before a
            // test changes anything.
            await ReportHost.Until(() => issues.ListIssue.Count == 3);
            return (host, page, issues);
        }

        /// <summary>
        /// The order of the plates is part of what each check compares.
        /// </summary>
        private static string[] Plates(ListIssueViewModel issues) => issues.ListIssue.Select(x => x.VehiclePlate).ToArray();

        [Fact]
        public async Task TheMenuOpensTheIssuesOfTheWeekAndATapOpensTheIssue()
        {
            var (host, page, issues) = await OpenAsync();

            Assert.Equal("Issues", issues.Title);
            Assert.Equal(new[] { "29C-123.45", "29B-111.22", "29C-678.90" }, Plates(issues));
            var list = page.Descendants().OfType<SfListView>().Single();
            // This finds the row's ContentView bound to the second issue that carries a tap
            // recognizer. SendTapped then fires it as a finger tap would.
            var row = list.Descendants().OfType<ContentView>().First(x => x.Content?.BindingContext == issues.ListIssue[1] && x.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
            Assert.Contains(row.Descendants().OfType<Label>(), x => x.Text == "Cần lắp thêm camera");
            row.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(row);
            await ReportHost.Until(() => host.Shown is IssueDetailPage);
            var detail = (IssueDetailViewModel)host.Shown.BindingContext;
            // The detail loads its content after it opens, so the check waits for ContentRequest
            // to be set.
            await ReportHost.Until(() => detail.IssueDetail?.ContentRequest != null);
            Assert.Equal("Cần lắp thêm camera", detail.IssueDetail.ContentRequest);
        }

        [Fact]
        public async Task APickedFromDateAsksTheServerForTheLongerPeriod()
        {
            var (host, _, issues) = await OpenAsync();

            await host.PickDateTimeAsync(issues.PushToFromDateTimePageCommand, DateTime.Today.AddDays(-40));
            // A start 40 days back makes the list reload with one more issue, which comes last.
            await ReportHost.Until(() => issues.ListIssue.Count == 4);
            Assert.Equal(DateTime.Today.AddDays(-40), issues.FromDate);
            Assert.Equal("29C-123.45", issues.ListIssue.Last().VehiclePlate);
        }

        [Fact]
        public async Task TheListShowsTenIssuesAndLoadsTheRestPageByPage()
        {
            var (host, page, issues) = await OpenAsync();
            // One support request for ten vehicles adds ten issues. Together with the first three
            // they give the 13 counted after paging.
            await host.Container.Resolve<ISupportIssueService>().SendSupportRequest(new SupportRequestRequest
            {
                UserID = StaticSettings.User.UserId,
                Code = "YCHT",
                Description = "Kiểm tra thiết bị",
                ListVehicle = Enumerable.Range(0, 10).Select(i => new VehicleInfo { VehicleID = 1001, VehiclePlate = $"29C-000.{i:00}" }).ToList()
            });

            // The period ends when the list opened: the new issues come with a later end.
            await host.PickDateTimeAsync(issues.PushToEndDateTimePageCommand, DateTime.Today.AddDays(1));
            // The first page holds PageSize issues, and loading more is possible only while issues
            // remain.
            await ReportHost.Until(() => issues.ListIssue.Count == ListIssueViewModel.PageSize && issues.LoadMoreItemsCommand.CanExecute(null));
            issues.LoadMoreItemsCommand.Execute(null);
            // One load brings the list to all 13, after which there is nothing left to load.
            Assert.Equal(13, issues.ListIssue.Count);
            Assert.False(issues.LoadMoreItemsCommand.CanExecute(null));
        }

        /// <summary>Search and favourites narrow the same list: favourites first, the search over plate, kind and request.</summary>
        [Fact]
        public async Task FavouritesComeFirstAndSearchAndTheStarNarrowTheList()
        {
            var (_, _, issues) = await OpenAsync();

            // Marking an issue as a favourite moves it to the top; the others keep their order.
            issues.SetFavoriteIssueCommand.Execute(issues.ListIssue.Single(x => x.VehiclePlate == "29C-678.90"));
            Assert.Equal(new[] { "29C-678.90", "29C-123.45", "29B-111.22" }, Plates(issues));
            // The favourite-only view is switched on here and off again two lines down.
            issues.SelectFavoriteIssueCommand.Execute();
            Assert.Equal(new[] { "29C-678.90" }, Plates(issues));
            issues.SelectFavoriteIssueCommand.Execute();

            // Upper-case "CAMERA" still finds the issue whose request mentions a camera, so the
            // search ignores case.
            issues.SearchedText = "CAMERA";
            issues.SearchIssueCommand.Execute(null);
            Assert.Equal(new[] { "29B-111.22" }, Plates(issues));
            issues.SearchedText = "29C";
            issues.SearchIssueCommand.Execute(null);
            // Among the matches for the plate prefix, the favourite still comes first.
            Assert.Equal(new[] { "29C-678.90", "29C-123.45" }, Plates(issues));
        }
    }
}
