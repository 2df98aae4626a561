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
        private static async Task<SyviNex> SignInAsync()
        {
            Environment.SetEnvironmentVariable("BRIVIREL_API_URL", await ApiServerHost.StartAsync());
            AppHost.ClearSettings();
            var app = AppHost.Start();
            var container = PrismApplicationBase.Current.Container;
            StaticSettings.User = await container.Resolve<IAuthenticationService>().Login(new LoginRequest { UserName = "demo", Password = "Fleet@2024", AppID = (int)App.AppType });
            await AppHost.OpenMainPageAsync();
            StaticSettings.ListVehicleOnline = new List<VehicleOnline>
            {
                new VehicleOnline { VehicleId = 1001, PrivateCode = "TAI-01", VehiclePlate = "29C-123.45", GroupIDs = "11", GPSTime = DateTime.Now, VehicleTime = DateTime.Now },
                new VehicleOnline { VehicleId = 1002, PrivateCode = "TAI-02", VehiclePlate = "29C-678.90", GroupIDs = "11,12", GPSTime = DateTime.Now, VehicleTime = DateTime.Now },
                new VehicleOnline { VehicleId = 1003, PrivateCode = "KHACH-01", VehiclePlate = "29B-111.22", GroupIDs = "12", MessageId = 3, GPSTime = DateTime.Now, VehicleTime = DateTime.Now }
            };
            return app;
        }

        private static T Shown<T>(Application app) => Assert.IsType<T>(AppHost.Shown(app).BindingContext);

        private static ISupportIssueService Service => PrismApplicationBase.Current.Container.Resolve<ISupportIssueService>();

        private static Task<List<IssueFilterResponse>> IssuesAsync(string code = "") => Service.GetListIssueByFilter(new IssueFilterRequest
        {
            UserID = StaticSettings.User.UserId,
            SupportCategoryCode = code,
            FromDate = DateTime.Now.AddDays(-7),
            ToDate = DateTime.Now.AddMinutes(1),
            LanguageID = 2
        });

        /// <summary>Opens the issue follow-up as the vehicle list's support button does.</summary>
        private static async Task<SupportIssueViewModel> OpenIssuesAsync(Application app)
        {
            var result = await PrismApplicationBase.Current.Container.Resolve<INavigationService>().NavigateAsync("NavigationPage/SupportIssuePage",
                new NavigationParameters { { "Vehicle", new Vehicle { VehicleId = 1001, PrivateCode = "TAI-01" } } }, true);
            Assert.Null(result.Exception);
            await Task.Delay(300);
            Assert.IsType<SupportIssuePage>(AppHost.Shown(app));
            return Shown<SupportIssueViewModel>(app);
        }

        [Fact]
        public async Task TheTitleBarOpensSupportWhereGuidanceLeadsToARequestTheServerKeeps()
        {
            var app = await SignInAsync();
            var account = ((MainPage)AppHost.Shown(app)).Children.OfType<AccountPage>().Single().BindingContext as ViewModelBase;
            account.PushSupportPageCommand.Execute(null);
            await Task.Delay(300);
            Assert.IsType<SupportClientPage>(AppHost.Shown(app));
            var support = Shown<SupportIssueViewModel>(app);
            Assert.Equal(new[] { "MATGPS", "YCHT", "DOIBIEN", "CODIEUKIEN", "HOTLINE" }, support.ListSupportCategory.Select(x => x.Code));

            support.PushSupportDetailPageCommand.Execute(support.ListSupportCategory.Single(x => x.Code == "MATGPS"));
            await Task.Delay(300);
            var detail = Shown<SupportDetailViewModel>(app);
            Assert.Equal(new[] { 1, 2 }, detail.ListSupportDetail.Select(x => x.OrderNo));
            var indoors = detail.ListSupportDetail[0].OptionsDes.Single(x => x.ReasonName == "Yes");
            detail.SelectAnswerCommand.Execute(indoors);
            Assert.True(detail.ListSupportDetail[0].IsShowGuides);
            detail.PushSupportRequestPageCommand.Execute();
            await Task.Delay(300);

            var request = Shown<SupportRequestViewModel>(app);
            Assert.Equal("Nguyễn Văn An", request.FullName);
            request.SelectSupportVehicleCommand.Execute();
            await Task.Delay(300);
            var vehicles = Shown<SupportSelectMultiVehicleViewModel>(app);
            Assert.Equal(new[] { "TAI-01", "TAI-02" }, vehicles.ListVehicle.Select(x => x.PrivateCode));
            vehicles.CheckListVehicleCommand.Execute(new ItemTappedEventArgs(vehicles.ListVehicle.Single(x => x.PrivateCode == "TAI-02")));
            vehicles.SelectListVehicleCommand.Execute();
            await Task.Delay(300);
            Assert.Same(request, AppHost.Shown(app).BindingContext);
            Assert.Equal("TAI-02", request.ListSelectedVehiclePrivateCode);
            request.Description = "Mất GPS";
            request.SendSupportRequestCommand.Execute();
            await Task.Delay(500);

            Assert.Same(support, AppHost.Shown(app).BindingContext);
            var kept = (await IssuesAsync("MATGPS")).Single(x => x.VehiclePlate == "29C-678.90");
            Assert.Equal(IssueStatusType.WaitingProcess, kept.TicketStatus);
            Assert.Equal("Mất GPS (Is the vehicle parked underground or indoors?: Yes )", kept.ContentRequest);
        }

        [Fact]
        public async Task IssuesShowByStatusAndTheFilterByCategoryAsksTheServerAgain()
        {
            var app = await SignInAsync();
            var issues = await OpenIssuesAsync(app);
            Assert.Equal((1, 1), (issues.WaitingProcessIssueCount, issues.ProcessingIssueCount));
            issues.PushIssueTypeTabCommand.Execute("3");
            Assert.Equal(new[] { "29C-678.90" }, issues.ListIssue.Select(x => x.VehiclePlate));

            issues.PushIssueFilterPageCommand.Execute();
            await Task.Delay(300);
            var filter = Shown<IssueFilterViewModel>(app);
            filter.SelectSupportCategoryCommand.Execute();
            await Task.Delay(300);
            var categories = Shown<ComboboxSingleSelectViewModel>(app);
            categories.SelectedValueCommand.Execute(new ItemTappedEventArgs(categories.DataSearch.Single(x => x.Value == "Support request")));
            await Task.Delay(300);
            Assert.Equal("YCHT", filter.SelectedSupportCategory.Code);
            filter.ApplyFilterCommand.Execute();
            await Task.Delay(500);

            Assert.Same(issues, AppHost.Shown(app).BindingContext);
            Assert.Equal((0, 1), (issues.WaitingProcessIssueCount, issues.ProcessingIssueCount));
            issues.PushIssueTypeTabCommand.Execute("2");
            Assert.Equal("29B-111.22", Assert.Single(issues.ListIssue).VehiclePlate);
        }

        [Fact]
        public async Task ANewIssueIsCancelledAndADoneOneIsRated()
        {
            var app = await SignInAsync();
            var issues = await OpenIssuesAsync(app);
            var waiting = Assert.Single(issues.ListIssue);
            issues.PushIssueDetailPageCommand.Execute(new ItemTappedEventArgs(waiting));
            await Task.Delay(300);
            var detail = Shown<IssueDetailViewModel>(app);
            Assert.True(detail.IsShowCancelRequestButton);
            Assert.Equal("Chưa có lịch hẹn", detail.DueDateText);
            detail.DeleteIssueCommand.Execute();
            await Task.Delay(500);
            Assert.Same(issues, AppHost.Shown(app).BindingContext);
            Assert.DoesNotContain(await IssuesAsync(), x => x.Id == waiting.Id);

            issues.PushIssueTypeTabCommand.Execute("3");
            var done = Assert.Single(issues.ListIssue);
            issues.PushIssueDetailPageCommand.Execute(new ItemTappedEventArgs(done));
            await Task.Delay(300);
            detail = Shown<IssueDetailViewModel>(app);
            Assert.True(detail.IsShowFeedbackButton);
            Assert.False(detail.IsShowFeedbackText);
            detail.PushIssueFeedbackPageCommand.Execute();
            await Task.Delay(300);
            var feedback = Shown<IssueFeedbackViewModel>(app);
            feedback.SelectRatingPointCommand.Execute(feedback.ListRatingPoint[3]);
            feedback.IssueDetail.ReviewDetail.Feedback = "Xử lý nhanh";
            feedback.SendFeedbackCommand.Execute();
            await Task.Delay(500);

            Assert.Same(detail, AppHost.Shown(app).BindingContext);
            Assert.True(detail.IsShowFeedbackText);
            Assert.Equal((4, "Xử lý nhanh"), (detail.IssueDetail.ReviewDetail.RatingPoint, detail.IssueDetail.ReviewDetail.Feedback));
        }

        [Fact]
        public async Task TheFeePageShowsTheCategorysCheckAndLeadsToTheRequest()
        {
            var app = await SignInAsync();
            var gps = (await Service.GetListSupportCategory(2)).Single(x => x.Code == "MATGPS");
            var result = await PrismApplicationBase.Current.Container.Resolve<INavigationService>().NavigateAsync("NavigationPage/SupportFeePage",
                new NavigationParameters { { "Support", gps } }, true);
            Assert.Null(result.Exception);
            await Task.Delay(300);
            var fee = Shown<SupportFeePageViewModel>(app);
            Assert.False(fee.MessageData);
            Assert.Equal("Is the vehicle parked underground or indoors?", fee.SupportContent.Questions);

            fee.PushMessageSuportPageCommand.Execute();
            await Task.Delay(300);
            var request = Shown<SupportRequestViewModel>(app);
            Assert.True(request.IsFromMainPage);
            Assert.Equal("MATGPS", request.SelectedSupportCategory.Code);
        }

        [Fact]
        public async Task RequestsAndRatingsAreCheckedBeforeTheyAreSent()
        {
            var app = await SignInAsync();
            var toasts = new List<string>();
            MessagingCenter.Subscribe<object, string>(this, DisplayMessage.ToastMessage, (sender, message) => toasts.Add(message));
            try
            {
                var issues = await OpenIssuesAsync(app);
                var before = (await IssuesAsync()).Count;

                // A request with no vehicle is not sent.
                issues.PushSupportDetailPageCommand.Execute(issues.ListSupportCategory.Single(x => x.Code == "YCHT"));
                await Task.Delay(300);
                var request = Shown<SupportRequestViewModel>(app);
                request.Description = "Cần hỗ trợ";
                request.SendSupportRequestCommand.Execute();
                await Task.Delay(200);
                Assert.Equal("Error: Vui lòng chọn phương tiện", toasts.Last());

                // A plate change needs a new plate for each vehicle.
                await app.MainPage.Navigation.ModalStack[^1].Navigation.PopAsync(false);
                issues.PushSupportDetailPageCommand.Execute(issues.ListSupportCategory.Single(x => x.Code == "DOIBIEN"));
                await Task.Delay(300);
                Shown<SupportDetailViewModel>(app).PushSupportRequestPageCommand.Execute();
                await Task.Delay(300);
                request = Shown<SupportRequestViewModel>(app);
                request.SelectSupportVehicleCommand.Execute();
                await Task.Delay(300);
                var single = Shown<SupportSelectVehicleViewModel>(app);
                single.SelectVehicleCommand.Execute(new ItemTappedEventArgs(single.ListVehicle.Single(x => x.PrivateCode == "TAI-01")));
                await Task.Delay(300);
                request.Description = "Đổi biển";
                request.SendSupportRequestCommand.Execute();
                await Task.Delay(200);
                Assert.Equal("Error: Vui lòng nhập biển kiểm soát mới", toasts.Last());
                Assert.Equal(before, (await IssuesAsync()).Count);

                // A done issue is rated only with stars.
                await app.MainPage.Navigation.ModalStack[^1].Navigation.PopToRootAsync(false);
                issues.PushIssueTypeTabCommand.Execute("3");
                issues.PushIssueDetailPageCommand.Execute(new ItemTappedEventArgs(issues.ListIssue.Single()));
                await Task.Delay(300);
                Shown<IssueDetailViewModel>(app).PushIssueFeedbackPageCommand.Execute();
                await Task.Delay(300);
                var feedback = Shown<IssueFeedbackViewModel>(app);
                feedback.IssueDetail.ReviewDetail.Feedback = "Tốt";
                feedback.SendFeedbackCommand.Execute();
                await Task.Delay(200);
                Assert.Equal("Error: Vui lòng chọn từ 1-5 sao để đánh giá chất lượng hỗ trợ", toasts.Last());
                Assert.Same(feedback, AppHost.Shown(app).BindingContext);
            }
            finally
            {
                MessagingCenter.Unsubscribe<object, string>(this, DisplayMessage.ToastMessage);
            }
        }

        [Fact]
        public async Task AFavouriteIssueStaysAFavouriteWhenTheListOpensAgain()
        {
            var app = await SignInAsync();
            var issues = await OpenIssuesAsync(app);
            issues.PushIssueTypeTabCommand.Execute("3");
            var done = issues.ListIssue.Single();
            issues.FavouriteIssueCommand.Execute(done);
            Assert.True(issues.ListIssue.Single().IsFavorites);

            await app.MainPage.Navigation.PopModalAsync(false);
            issues = await OpenIssuesAsync(app);
            issues.PushIssueTypeTabCommand.Execute("3");
            Assert.True(issues.ListIssue.Single(x => x.Id == done.Id).IsFavorites);
        }
    }
}
