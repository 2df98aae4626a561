/*
 * Exercises the customer-support flow end to end in the signed-in app: categories and their
 * guidance questions, request forms with vehicle pickers, the issue list split by status, category
 * filters, cancelling, rating and favourites. Each test runs view-model commands directly, then
 * polls AppHost.Shown until the expected page or binding context appears, because navigation
 * finishes asynchronously. What the screens do not show is checked by querying
 * ISupportIssueService from the container, so the assertions cover what the server kept as well as
 * what is displayed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApiServer;
using BriviRel.Core;
using BriviRel.Core.Helpers;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using BriviRel.Entities;
using BriviRel.Service;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;
using Xunit;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Tests
{
    /// <summary>Customer support: categories and requests from the title bar, the issues followed up, cancelled and rated.</summary>
    public class SupportTests
    {
        /// <summary>
        /// Drops the server address from VehicleOnlineTests.SignInAsync, because these tests reach
        /// the server only through ISupportIssueService.
        /// </summary>
        private static async Task<Application> SignInAsync()
        {
            var (app, _) = await VehicleOnlineTests.SignInAsync();
            return app;
        }

        /// <summary>
        /// Every wait in these tests passes the same 10000 bound to AppHost.Until.
        /// </summary>
        private static Task Until(Func<bool> condition) => AppHost.Until(condition, 10000);

        /// <summary>Waits for the page shown to have a T as its view model and gives it.</summary>
        private static async Task<T> ShownAsync<T>(Application app) where T : class
        {
            // Waits first because a page can be shown before its view model is bound; the binding
            // context is then read again from the page shown after the wait.
            await Until(() => AppHost.Shown(app).BindingContext is T);
            return (T)AppHost.Shown(app).BindingContext;
        }

        /// <summary>
        /// Unlike ShownAsync this does not wait: Assert.IsType fails at once if the shown page's
        /// binding context is not a T.
        /// </summary>
        private static T Shown<T>(Application app) => Assert.IsType<T>(AppHost.Shown(app).BindingContext);

        /// <summary>
        /// Resolved from the running app's container on each access instead of being cached by the
        /// test.
        /// </summary>
        private static ISupportIssueService Service => PrismApplicationBase.Current.Container.Resolve<ISupportIssueService>();

        /// <summary>
        /// Covers the current user's issues from seven days back to one minute past now, so
        /// requests sent moments earlier fall inside the window.
        /// </summary>
        private static Task<List<IssueFilterResponse>> IssuesAsync(string code = "") => Service.GetListIssueByFilter(new IssueFilterRequest
        {
            UserID = StaticSettings.User.UserId,
            SupportCategoryCode = code,
            FromDate = DateTime.Now.AddDays(-7),
            ToDate = DateTime.Now.AddMinutes(1),
            LanguageID = 2
        });

        /// <summary>Opens the issue follow-up of TAI-01 from the "Help" entry of its sheet in the vehicle list.</summary>
        private static async Task<SupportIssueViewModel> OpenIssuesAsync(Application app)
        {
            // The casts need MainPage to be shown with ListVehiclePage as its current tab; any
            // other page throws InvalidCastException.
            var page = (ListVehiclePage)((MainPage)app.MainPage).CurrentPage;
            var list = (GroupListVehicleViewModel)page.BindingContext;
            // The vehicle list fills asynchronously after sign-in, so TAI-01 must be present
            // before it is tapped.
            await Until(() => list.ListVehicle.Any(x => x.PrivateCode == "TAI-01"));
            await VehicleListTests.TapVehicleAsync(page, list, "TAI-01");
            // Closing the vehicle sheet through its HelpCustomer menu item is the step that leads
            // to the issue follow-up.
            await VehicleListTests.CloseVehiclePopupAsync("MenuPageItem", MenuKeyType.HelpCustomer);
            var issues = await ShownAsync<SupportIssueViewModel>(app);
            // Waits until at least one waiting or processing issue has loaded and the view model
            // is idle, so the counts and lists read afterwards are final.
            await Until(() => issues.WaitingProcessIssueCount + issues.ProcessingIssueCount > 0 && !issues.IsBusy);
            return issues;
        }

        [Fact]
        public async Task TheTitleBarOpensSupportWhereGuidanceLeadsToARequestTheServerKeeps()
        {
            var app = await SignInAsync();
            // The account tab's view model carries the support command; Single fails unless
            // MainPage holds exactly one AccountPage.
            var account = ((MainPage)AppHost.Shown(app)).Children.OfType<AccountPage>().Single().BindingContext as ViewModelBase;
            account.PushSupportPageCommand.Execute(null);
            await Until(() => AppHost.Shown(app) is SupportClientPage);
            var support = Shown<SupportIssueViewModel>(app);
            await Until(() => support.ListSupportCategory?.Count > 0);
            // The categories must arrive in exactly this order, not just as a set.
            Assert.Equal(new[] { "MATGPS", "YCHT", "DOIBIEN", "CODIEUKIEN", "HOTLINE" }, support.ListSupportCategory.Select(x => x.Code));

            support.PushSupportDetailPageCommand.Execute(support.ListSupportCategory.Single(x => x.Code == "MATGPS"));
            var detail = await ShownAsync<SupportDetailViewModel>(app);
            await Until(() => detail.ListSupportDetail?.Count > 0);
            // The MATGPS guidance has two questions, listed by OrderNo.
            Assert.Equal(new[] { 1, 2 }, detail.ListSupportDetail.Select(x => x.OrderNo));
            var indoors = detail.ListSupportDetail[0].OptionsDes.Single(x => x.ReasonName == "Yes");
            // Choosing the "Yes" option of the first question sets IsShowGuides on that question.
            detail.SelectAnswerCommand.Execute(indoors);
            Assert.True(detail.ListSupportDetail[0].IsShowGuides);
            detail.PushSupportRequestPageCommand.Execute();
            var request = await ShownAsync<SupportRequestViewModel>(app);
            // The request form is filled in advance with the signed-in user's full name.
            Assert.Equal("Nguyễn Văn An", request.FullName);
            request.SelectSupportVehicleCommand.Execute();
            var vehicles = await ShownAsync<SupportSelectMultiVehicleViewModel>(app);
            Assert.Equal(new[] { "KHACH-01", "KHACH-02", "TAI-01", "TAI-02" }, vehicles.ListVehicle.Select(x => x.PrivateCode));
            // Tapping TAI-02 ticks it, and SelectListVehicleCommand hands the ticked vehicles back
            // to the request form, here giving "TAI-02" as ListSelectedVehiclePrivateCode.
            vehicles.CheckListVehicleCommand.Execute(new ItemTappedEventArgs(vehicles.ListVehicle.Single(x => x.PrivateCode == "TAI-02")));
            vehicles.SelectListVehicleCommand.Execute();
            await Until(() => AppHost.Shown(app).BindingContext == request);
            Assert.Equal("TAI-02", request.ListSelectedVehiclePrivateCode);
            request.Description = "Mất GPS";
            request.SendSupportRequestCommand.Execute();
            // Once the request is sent, navigation returns to the support category page.
            await Until(() => AppHost.Shown(app).BindingContext == support);
            // Single requires exactly one MATGPS issue on that plate inside the seven-day window.
            var kept = (await IssuesAsync("MATGPS")).Single(x => x.VehiclePlate == "29C-678.90");
            Assert.Equal(IssueStatusType.WaitingProcess, kept.TicketStatus);
            // The server keeps the description followed by the chosen question and its answer in
            // parentheses, as this expected text shows.
            Assert.Equal("Mất GPS (Is the vehicle parked underground or indoors?: Yes )", kept.ContentRequest);
        }

        [Fact]
        public async Task IssuesShowByStatusAndTheFilterByCategoryAsksTheServerAgain()
        {
            var app = await SignInAsync();
            var issues = await OpenIssuesAsync(app);
            // The account starts with one waiting and one processing issue.
            Assert.Equal((1, 1), (issues.WaitingProcessIssueCount, issues.ProcessingIssueCount));
            // Switching to tab "3" replaces ListIssue with that tab's issues, here only the one on
            // 29C-678.90.
            issues.PushIssueTypeTabCommand.Execute("3");
            Assert.Equal(new[] { "29C-678.90" }, issues.ListIssue.Select(x => x.VehiclePlate));

            issues.PushIssueFilterPageCommand.Execute();
            var filter = await ShownAsync<IssueFilterViewModel>(app);
            // The categories come from the server once the filter opens; until then the picker offers "All" alone, and the user opens it again.
            ComboboxSingleSelectViewModel categories = null;
            // Reopens the picker up to 50 times, closing the earlier modal and pausing 200 ms
            // between tries, until it offers more than one entry.
            for (var i = 0; i < 50 && !(categories?.DataSearch.Count > 1); i++)
            {
                if (categories != null)
                {
                    await app.MainPage.Navigation.PopModalAsync(false);
                    await Task.Delay(200);
                }
                filter.SelectSupportCategoryCommand.Execute();
                categories = await ShownAsync<ComboboxSingleSelectViewModel>(app);
            }
            // Selecting the entry whose Key is "YCHT" has to reach the filter's
            // SelectedSupportCategory, which the next wait checks.
            categories.SelectedValueCommand.Execute(new ItemTappedEventArgs(categories.DataSearch.Single(x => Equals(x.Key, "YCHT"))));
            await Until(() => filter.SelectedSupportCategory?.Code == "YCHT");
            filter.ApplyFilterCommand.Execute();
            // Applying the filter returns to the issue list and reloads it: with YCHT, no issue is
            // waiting and one is processing.
            await Until(() => AppHost.Shown(app).BindingContext == issues && (issues.WaitingProcessIssueCount, issues.ProcessingIssueCount) == (0, 1));
            // Tab "2" then holds a single issue, on 29B-111.22.
            issues.PushIssueTypeTabCommand.Execute("2");
            Assert.Equal("29B-111.22", Assert.Single(issues.ListIssue).VehiclePlate);
        }

        [Fact]
        public async Task ANewIssueIsCancelledAndADoneOneIsRated()
        {
            var app = await SignInAsync();
            var issues = await OpenIssuesAsync(app);
            // Right after opening, ListIssue holds just the waiting issue; Single fails otherwise.
            var waiting = Assert.Single(issues.ListIssue);
            issues.PushIssueDetailPageCommand.Execute(new ItemTappedEventArgs(waiting));
            var detail = await ShownAsync<IssueDetailViewModel>(app);
            // Waits for the cancel button, which shows once the detail has loaded the issue.
            await Until(() => detail.IsShowCancelRequestButton);
            // The waiting issue has no appointment, so DueDateText holds this fixed text instead
            // of a date.
            Assert.Equal("Chưa có lịch hẹn", detail.DueDateText);
            detail.DeleteIssueCommand.Execute();
            await Until(() => AppHost.Shown(app).BindingContext == issues);
            // Queries the server instead of the list to show the cancelled issue is gone from the
            // results.
            Assert.DoesNotContain(await IssuesAsync(), x => x.Id == waiting.Id);

            issues.PushIssueTypeTabCommand.Execute("3");
            var done = Assert.Single(issues.ListIssue);
            issues.PushIssueDetailPageCommand.Execute(new ItemTappedEventArgs(done));
            detail = await ShownAsync<IssueDetailViewModel>(app);
            await Until(() => detail.IsShowFeedbackButton);
            // A done issue that has not been rated offers the feedback button but no feedback
            // text.
            Assert.False(detail.IsShowFeedbackText);
            detail.PushIssueFeedbackPageCommand.Execute();
            var feedback = await ShownAsync<IssueFeedbackViewModel>(app);
            // Index 3 is the fourth rating choice, which the last assertion expects as RatingPoint
            // 4.
            feedback.SelectRatingPointCommand.Execute(feedback.ListRatingPoint[3]);
            // Writes straight into the bound review model, as the page's entry field would.
            feedback.IssueDetail.ReviewDetail.Feedback = "Xử lý nhanh";
            feedback.SendFeedbackCommand.Execute();
            // The detail shows the feedback once it has loaded the issue again.
            await Until(() => AppHost.Shown(app).BindingContext == detail && detail.IsShowFeedbackText);
            // The reloaded detail carries the rating and text that were sent.
            Assert.Equal((4, "Xử lý nhanh"), (detail.IssueDetail.ReviewDetail.RatingPoint, detail.IssueDetail.ReviewDetail.Feedback));
        }

        [Fact]
        public async Task TheFeePageShowsTheCategorysCheckAndLeadsToTheRequest()
        {
            var app = await SignInAsync();
            // Gets MATGPS straight from the service so it can be passed as the page's "Support"
            // parameter.
            var gps = (await Service.GetListSupportCategory(2)).Single(x => x.Code == "MATGPS");
            // The final true asks Prism for modal navigation; a failed navigation is reported in
            // result.Exception instead of being thrown.
            var result = await PrismApplicationBase.Current.Container.Resolve<INavigationService>().NavigateAsync("NavigationPage/SupportFeePage",
                new NavigationParameters { { "Support", gps } }, true);
            Assert.Null(result.Exception);
            var fee = await ShownAsync<SupportFeePageViewModel>(app);
            await Until(() => fee.SupportContent != null);
            // MessageData stays false once the category's content has loaded.
            Assert.False(fee.MessageData);
            Assert.Equal("Is the vehicle parked underground or indoors?", fee.SupportContent.Questions);

            fee.PushMessageSuportPageCommand.Execute();
            var request = await ShownAsync<SupportRequestViewModel>(app);
            // A request opened from the fee page is flagged IsFromMainPage and keeps the category
            // it came from.
            Assert.True(request.IsFromMainPage);
            Assert.Equal("MATGPS", request.SelectedSupportCategory.Code);
        }

        [Fact]
        public async Task RequestsAndRatingsAreCheckedBeforeTheyAreSent()
        {
            var app = await SignInAsync();
            var toasts = new List<string>();
            // Collects every toast text sent through MessagingCenter so validation messages can be
            // matched; the finally block unsubscribes so later tests do not add to this list.
            MessagingCenter.Subscribe<object, string>(this, DisplayMessage.ToastMessage, (sender, message) => toasts.Add(message));
            try
            {
                var issues = await OpenIssuesAsync(app);
                var before = (await IssuesAsync()).Count;

                // A request with no vehicle is not sent.
                issues.PushSupportDetailPageCommand.Execute(issues.ListSupportCategory.Single(x => x.Code == "YCHT"));
                var request = await ShownAsync<SupportRequestViewModel>(app);
                request.Description = "Cần hỗ trợ";
                request.SendSupportRequestCommand.Execute();
                // A failed check only shows a toast; the form stays open and nothing is sent.
                await Until(() => toasts.LastOrDefault() == "Error: Vui lòng chọn phương tiện");

                // A plate change needs a new plate for each vehicle.
                await app.MainPage.Navigation.ModalStack[^1].Navigation.PopAsync(false);
                issues.PushSupportDetailPageCommand.Execute(issues.ListSupportCategory.Single(x => x.Code == "DOIBIEN"));
                (await ShownAsync<SupportDetailViewModel>(app)).PushSupportRequestPageCommand.Execute();
                request = await ShownAsync<SupportRequestViewModel>(app);
                request.SelectSupportVehicleCommand.Execute();
                // DOIBIEN opens a single-vehicle picker, unlike the multi-vehicle picker used for
                // MATGPS.
                var single = await ShownAsync<SupportSelectVehicleViewModel>(app);
                single.SelectVehicleCommand.Execute(new ItemTappedEventArgs(single.ListVehicle.Single(x => x.PrivateCode == "TAI-01")));
                await Until(() => AppHost.Shown(app).BindingContext == request);
                request.Description = "Đổi biển";
                request.SendSupportRequestCommand.Execute();
                await Until(() => toasts.LastOrDefault() == "Error: Vui lòng nhập biển kiểm soát mới");
                // The issue count still equals the total taken before both attempts, so neither
                // request reached the server.
                Assert.Equal(before, (await IssuesAsync()).Count);

                // A done issue is rated only with stars.
                await app.MainPage.Navigation.ModalStack[^1].Navigation.PopToRootAsync(false);
                issues.PushIssueTypeTabCommand.Execute("3");
                issues.PushIssueDetailPageCommand.Execute(new ItemTappedEventArgs(issues.ListIssue.Single()));
                (await ShownAsync<IssueDetailViewModel>(app)).PushIssueFeedbackPageCommand.Execute();
                var feedback = await ShownAsync<IssueFeedbackViewModel>(app);
                feedback.IssueDetail.ReviewDetail.Feedback = "Tốt";
                feedback.SendFeedbackCommand.Execute();
                await Until(() => toasts.LastOrDefault() == "Error: Vui lòng chọn từ 1-5 sao để đánh giá chất lượng hỗ trợ");
                // A rejected rating leaves the feedback page shown.
                Assert.Same(feedback, AppHost.Shown(app).BindingContext);
            }
            finally
            {
                MessagingCenter.Unsubscribe<object, string>(this, DisplayMessage.ToastMessage);
            }
        }

        [Fact]
        public async Task ALockRequestKeepsItsReasonAndTheVehiclesTickedAndIsListedAsWaiting()
        {
            var app = await SignInAsync();
            var issues = await OpenIssuesAsync(app);
            // Index 1 and tab "3" are set before the request, so the closing assertions show where
            // the list ends up after sending.
            issues.SelectedIndexTab = 1;
            issues.PushIssueTypeTabCommand.Execute("3");

            issues.PushSupportDetailPageCommand.Execute(issues.ListSupportCategory.Single(x => x.Code == "CODIEUKIEN"));
            var detail = await ShownAsync<SupportDetailViewModel>(app);
            await Until(() => detail.ListSupportDetail?.Count == 2);
            detail.SelectAnswerCommand.Execute(detail.ListSupportDetail[0].OptionsDes.Single(x => x.ReasonName == "Vehicle stolen"));
            detail.PushSupportRequestPageCommand.Execute();
            var request = await ShownAsync<SupportRequestViewModel>(app);

            request.SelectSupportVehicleCommand.Execute();
            var vehicles = await ShownAsync<SupportSelectMultiVehicleViewModel>(app);
            vehicles.CheckListVehicleCommand.Execute(new ItemTappedEventArgs(vehicles.ListVehicle.Single(x => x.PrivateCode == "CON-01")));
            // Marking the vehicle as stopping service keeps its tick, as the next assertion
            // checks.
            vehicles.SelectVehicleStopServiceCommand.Execute();
            Assert.True(vehicles.ListVehicle.Single(x => x.PrivateCode == "CON-01").IsSelected);
            vehicles.SelectListVehicleCommand.Execute();
            await Until(() => AppHost.Shown(app).BindingContext == request);
            request.Description = "Khóa xe";
            request.SendSupportRequestCommand.Execute();

            // Back on the follow-up tab, the list shows the waiting issues and marks their tab.
            await Until(() => AppHost.Shown(app).BindingContext == issues && issues.ListIssue.All(x => x.TicketStatus == IssueStatusType.WaitingProcess));
            // The server keeps the lock reason picked in the first question after the description;
            // 30A-555.66 picks the issue among the CODIEUKIEN results.
            Assert.Equal("Khóa xe (Why lock the vehicle: Vehicle stolen )", (await IssuesAsync("CODIEUKIEN")).Single(x => x.VehiclePlate == "30A-555.66").ContentRequest);
            Assert.Equal(1, issues.SelectedIndexTab);
            // The waiting tab takes the highlight colour and the complete tab the plain one.
            Assert.Equal((Color.FromHex("#67DBFF"), Color.FromHex("#D2D2D2")), (issues.BackColorWaitingProcessIssueTab, issues.BackColorCompleteIssueTab));
        }

        [Fact]
        public async Task AFavouriteIssueStaysAFavouriteWhenTheListOpensAgain()
        {
            var app = await SignInAsync();
            var issues = await OpenIssuesAsync(app);
            issues.PushIssueTypeTabCommand.Execute("3");
            var done = issues.ListIssue.Single();
            // Favouriting updates the item in the list at once, before any reload.
            issues.FavouriteIssueCommand.Execute(done);
            Assert.True(issues.ListIssue.Single().IsFavorites);

            // Closing the modal and opening the follow-up again builds a new list, so the
            // favourite must come back from what was stored.
            await app.MainPage.Navigation.PopModalAsync(false);
            issues = await OpenIssuesAsync(app);
            issues.PushIssueTypeTabCommand.Execute("3");
            Assert.True(issues.ListIssue.Single(x => x.Id == done.Id).IsFavorites);
        }
    }
}
