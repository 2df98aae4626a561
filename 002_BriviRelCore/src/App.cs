using BriviRel.Core.Helpers;
using BriviRel.Core.ViewModels;
using BriviRel.Core.ViewModels.Archives.ActivityDetails;
using BriviRel.Core.ViewModels.Archives.ActivitySummary;
using BriviRel.Core.Views;
using BriviRel.Entities;
using BriviRel.Service;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;
using Xamarin.Forms;

namespace BriviRel.Core
{
    /// <summary>
    /// The shared application: registers the services and the pages for navigation. Each app
    /// (SyviNex) derives from it, sets AppType and navigates to the first page.
    /// </summary>
    public class App : PrismApplication
    {
        public App(IPlatformInitializer initializer) : base(initializer) { }

        public static AppType AppType { get; set; }

        public static bool IsZoom { get; set; }

        public static string CurrentUnitName { get; set; }

        /// <summary>Converters and Fonts come first: the palette and Styles that the app adds use them.</summary>
        protected override void OnInitialized()
        {
            Resources.MergedDictionaries.Add(new Styles.Converters());
            Resources.MergedDictionaries.Add(new Styles.Fonts());
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterPopupNavigationService();
            containerRegistry.RegisterSingleton<IDisplayMessage, DisplayMessage>();
            containerRegistry.Register<IAuthenticationService, AuthenticationService>();
            containerRegistry.Register<IHomeService, HomeService>();
            containerRegistry.Register<IShowHideColumnService, ShowHideColumnService>();
            containerRegistry.Register<IActivityDetailsService, ActivityDetailsService>();
            containerRegistry.Register<IActivitySummariesService, ActivitySummariesService>();
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<InsertLocalDBPage, InsertLocalDBPageViewModel>();
            containerRegistry.RegisterForNavigation<LoginPage, LoginPageViewModel>();
            containerRegistry.RegisterForNavigation<BaseNavigationPage, BaseNavigationPageViewModel>();
            containerRegistry.RegisterForNavigation<MainPage>();
            containerRegistry.RegisterForNavigation<AccountPage, AccountViewModel>();
            containerRegistry.RegisterForNavigation<SelectDateCalendar, SelectDateCalendarViewModel>();
            containerRegistry.RegisterForNavigation<SelectDateTimeCalendar, SelectDateTimeCalendarViewModel>();
            containerRegistry.RegisterForNavigation<SelectDateTimeCalendarPopup, SelectDateTimeCalendarPopupViewModel>();
            containerRegistry.RegisterForNavigation<SelectMonthCalendar, SelectMonthCalendarViewModel>();
            containerRegistry.RegisterForNavigation<SelectRangeDateTime, SelectRangeDateTimeViewModel>();
            containerRegistry.RegisterForNavigation<ActivityDetailsReportPage, ActivityDetailsReportViewModel>();
            containerRegistry.RegisterForNavigation<ActivityDetailsDetailReportPage, ActivityDetailsDetailReportViewModel>();
            containerRegistry.RegisterForNavigation<ActivitySummariesReportPage, ActivitySummariesReportViewModel>();
            containerRegistry.RegisterForNavigation<ActivitySummariesDetailReportPage, ActivitySummariesDetailReportViewModel>();
        }
    }
}
