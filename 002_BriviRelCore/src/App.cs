using BriviRel.Core.Helpers;
using BriviRel.Core.ViewModels;
using BriviRel.Core.Views;
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Service.Utilities;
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
            containerRegistry.Register<IVehicleOnlineService, VehicleOnlineService>();
            containerRegistry.RegisterSingleton<IMapper, Mapper>();
            containerRegistry.Register<IVehicleHideService, VehicleHideService>();
            containerRegistry.Register<IVehicleTransportTypeService, VehicleTransportTypeService>();
            containerRegistry.Register<IUserService, UserService>();
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<InsertLocalDBPage, InsertLocalDBPageViewModel>();
            containerRegistry.RegisterForNavigation<LoginPage, LoginPageViewModel>();
            containerRegistry.RegisterForNavigation<BaseNavigationPage, BaseNavigationPageViewModel>();
            containerRegistry.RegisterForNavigation<MainPage>();
            containerRegistry.RegisterForNavigation<AccountPage, AccountViewModel>();
            containerRegistry.RegisterForNavigation<ComboboxPage, ComboboxSingleSelectViewModel>();
            containerRegistry.RegisterForNavigation<ComboboxMultiSelectPage, ComboboxPageMultiSelectViewModel>();
            containerRegistry.RegisterForNavigation<VehicleLookUp, VehicleLookUpViewModel>();
            containerRegistry.RegisterForNavigation<VehicleGroupLookUp, VehicleGroupLookUpViewModel>();
            containerRegistry.RegisterForNavigation<SelectVehiclePage, SelectVehicleViewModel>();
            containerRegistry.RegisterForNavigation<VehicleHideListPage, VehicleHideViewModel>();
            containerRegistry.RegisterForNavigation<VehicleHideAddVehiclePage, VehiceHideAddVehicleViewModel>();
            containerRegistry.RegisterForNavigation<VehicleHideAddPage, VehicleHideAddViewModel>();
            containerRegistry.RegisterForNavigation<VehicleHideFilterPage, VehicleHideFilterViewModel>();
            containerRegistry.RegisterForNavigation<VehicleHideHistoryPage, VehicleHideHistoryViewModel>();
            containerRegistry.RegisterForNavigation<HideVehiclePopup, HideVehiclePopupViewModel>();
        }
    }
}
