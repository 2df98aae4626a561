using BriviRel.Core.Helpers;
using BriviRel.Core.ViewModels;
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
            var fonts = new Styles.Fonts();
            // The pages built in code read this font as a string, (string)Resources["myFontLatoBold"]:
            // it is kept as the platform's value of its OnPlatform.
            fonts["myFontLatoBold"] = (string)(OnPlatform<string>)fonts["myFontLatoBold"];
            Resources.MergedDictionaries.Add(fonts);
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterPopupNavigationService();
            containerRegistry.RegisterSingleton<IDisplayMessage, DisplayMessage>();
            containerRegistry.Register<IAuthenticationService, AuthenticationService>();
            containerRegistry.Register<IHomeService, HomeService>();
            containerRegistry.Register<IAlertService, AlertService>();
            containerRegistry.Register<IGeocodeService, GeocodeService>();
            if (DependencyService.Get<IHUDProvider>() == null)
            {
                DependencyService.Register<IHUDProvider, HUDProvider>();
            }
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<InsertLocalDBPage, InsertLocalDBPageViewModel>();
            containerRegistry.RegisterForNavigation<LoginPage, LoginPageViewModel>();
            containerRegistry.RegisterForNavigation<BaseNavigationPage, BaseNavigationPageViewModel>();
            containerRegistry.RegisterForNavigation<MainPage>();
            containerRegistry.RegisterForNavigation<AccountPage, AccountViewModel>();
            containerRegistry.RegisterForNavigation<AlertOnlinePage, AlertOnlineViewModel>();
            containerRegistry.RegisterForNavigation<SelectAlertTypePage, SelectAlertTypePageViewModel>();
            containerRegistry.RegisterForNavigation<AlertDetailPage, AlertDetailViewModel>();
            containerRegistry.RegisterForNavigation<AlertMaskDetailPage, AlertMaskDetailViewModel>();
            containerRegistry.RegisterForNavigation<AlertHandlingPage, AlertHandlingViewModel>();
            containerRegistry.RegisterForNavigation<AlertSettingListingPage, AlertSettingListingViewModel>();
            containerRegistry.RegisterForNavigation<AlertFilterSelectTypePage, AlertFilterSelectTypeViewModel>();
            containerRegistry.RegisterForNavigation<AlertFilterSelectTimePage, AlertFilterSelectTimeViewModel>();
            containerRegistry.RegisterForNavigation<AlertConfigSettingPage, AlertConfigSettingViewModel>();
            containerRegistry.RegisterForNavigation<AlertTimeSettingPage, AlertTimeSettingPageViewModel>();
        }
    }
}
