/*
 * Builds the shared app shell: it fills the DryIoc container and the navigation table, then
 * prepares resources and live data once the app starts. Prism runs RegisterTypes before
 * OnInitialized, so by the time OnInitialized resolves anything from Container, the services
 * registered below already exist. OnInitialized merges the converter and font dictionaries and
 * applies the language. It then connects the vehicle hub to the event aggregator and starts the
 * push-message events. Hub messages take one path: the hub raises ReceiveSendCar, the handler
 * moves to the main thread, patches the matching cached vehicle in
 * StaticSettings.ListVehicleOnline, then publishes ReceiveSendCarEvent. SelectedCompanyEvent flows
 * the other way, back into the hub as JoinCompany. Device-level helpers go into DependencyService
 * instead of the container, and only when no platform implementation is already present.
 */
using System.Linq;
using BriviRel.Core.Extensions;
using BriviRel.Core.Helpers;
using BriviRel.Core.Interfaces;
using BriviRel.Core.Themes;
using BriviRel.Core.ViewModels;
using BriviRel.Core.ViewModels.Archives.ActivityDetails;
using BriviRel.Core.ViewModels.Archives.ActivitySummary;
using BriviRel.Core.ViewModels.Report.Machine;
using BriviRel.Core.ViewModels.Report.QCVN31Speed;
using BriviRel.Core.ViewModels.Report.SignalLoss;
using BriviRel.Core.ViewModels.Report.SpeedOvers;
using BriviRel.Core.ViewModels.Report.StationDetails;
using BriviRel.Core.ViewModels.Report.StopParking;
using BriviRel.Core.ViewModels.Report.TransportBusiness;
using BriviRel.Core.Views.Report.StationDetails;
using BriviRel.Core.Views.Report.TransportBusiness;
using BriviRel.Core.ViewModels.Authentication;
using BriviRel.Core.ViewModels.Camera;
using BriviRel.Core.ViewModels.Camera.PlaybackVideo;
using BriviRel.Core.ViewModels.Issue;
using BriviRel.Core.Views;
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Service.IService;
using BriviRel.Service.Utilities;
using Prism;
using Prism.DryIoc;
using Prism.Events;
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
        /// <summary>
        /// The platform head's initializer is handed to Prism so the head can register its own
        /// types into the same container this class fills.
        /// </summary>
        public App(IPlatformInitializer initializer) : base(initializer) { }

        /// <summary>
        /// Static so any view model can read it without a reference to the App instance. Until a
        /// derived app assigns it, it holds the enum's default value.
        /// </summary>
        public static AppType AppType { get; set; }

        /// <summary>
        /// Static, process-wide flag. Nothing in this class reads or writes it, so its meaning
        /// comes from the code that sets it.
        /// </summary>
        public static bool IsZoom { get; set; }

        /// <summary>
        /// Static and null until some other code assigns it. Readers must handle null until a unit
        /// has been chosen.
        /// </summary>
        public static string CurrentUnitName { get; set; }

        /// <summary>Converters and Fonts come first: the palette and Styles that the app adds use them.</summary>
        protected override void OnInitialized()
        {
            Resources.MergedDictionaries.Add(new Styles.Converters());
            // The fonts dictionary is kept in a local, and only merged further down, so its
            // entries can be rewritten before any page can look them up.
            var fonts = new Styles.Fonts();
            // The pages built in code read these fonts as strings, (string)Resources["myFontLatoBold"]:
            // it is kept as the platform's value of its OnPlatform.
            fonts["myFontLatoBold"] = (string)(OnPlatform<string>)fonts["myFontLatoBold"];
            // The cast uses OnPlatform<string>'s conversion to its value for the running platform.
            // A missing key makes the indexer throw. An entry that is already a plain string fails
            // the cast to OnPlatform<string>, so these two lines can only run once per Fonts
            // instance.
            fonts["myFontRobotoItalic"] = (string)(OnPlatform<string>)fonts["myFontRobotoItalic"];
            // Merging after the rewrite means every lookup through Application resources sees
            // plain strings for these two keys, never the OnPlatform wrapper.
            Resources.MergedDictionaries.Add(fonts);
            Settings.ApplyLanguage();
            // Safe to resolve here because RegisterTypes has already run, and the hub is a
            // singleton, so the subscription made inside reaches the same instance every other
            // consumer uses.
            FollowVehicleOnlineHub();
            // By this point RegisterDeviceServices has run, so a fallback IFireBaseHelperService
            // is in DependencyService if the platform supplied none.
            FireBaseCloudMessagingHelper.InitFireBaseEvent();
        }

        /// <summary>
        /// The hub's changes of vehicles reach the views as ReceiveSendCarEvent, after the vehicle
        /// they change in StaticSettings.ListVehicleOnline; a company switch follows the new company.
        /// </summary>
        private void FollowVehicleOnlineHub()
        {
            // Registered as a singleton, so the instance subscribed to here is the same connection
            // whose JoinCompany is called on a company switch and that every view model resolving
            // the hub receives.
            var hub = Container.Resolve<IVehicleOnlineHubService>();
            // Prism registers the event aggregator as a single shared instance, so events
            // published here reach the subscribers in the view models.
            var eventAggregator = Container.Resolve<IEventAggregator>();
            // The handler marshals onto the main thread before touching the cached vehicle and
            // publishing. Both the shared list objects and the subscribers may be bound to views,
            // whatever thread the hub raises the event on. The subscription lives as long as the
            // hub.
            hub.ReceiveSendCar += vehicle => Device.BeginInvokeOnMainThread(() =>
            {
                // The null-conditional covers the list not being loaded yet. Then known is null
                // and the vehicle is only published. If several entries share a VehicleId, only
                // the first is patched.
                var known = StaticSettings.ListVehicleOnline?.FirstOrDefault(x => x.VehicleId == vehicle.VehicleId);
                // A vehicle absent from the cached list is not added to it. It still goes out
                // through the event below, but without the icon and engine state computed in this
                // block.
                if (known != null)
                {
                    // The fields are copied into the existing object rather than replacing it in
                    // the list. Anything already holding that instance sees the new position,
                    // speed and times without needing a new reference.
                    known.Lat = vehicle.Lat;
                    known.Lng = vehicle.Lng;
                    known.Velocity = vehicle.Velocity;
                    known.State = vehicle.State;
                    known.GPSTime = vehicle.GPSTime;
                    known.VehicleTime = vehicle.VehicleTime;
                    known.StopTime = vehicle.StopTime;
                    known.TotalKm = vehicle.TotalKm;
                    // The chained assignment computes the marker once and stores it on both the
                    // incoming vehicle and the cached one. The published object then carries the
                    // same icon as the list entry.
                    known.IconImage = vehicle.IconImage = IconCodeHelper.GetMarkerResource(vehicle);
                    // Same pattern for engine state: derived from the incoming vehicle's data,
                    // then written to both copies, so subscribers and the cached list agree.
                    known.StatusEngineer = vehicle.StatusEngineer = vehicle.EngineState();
                }
                // The hub's own object is published, not the cached one. Subscribers get fresh
                // values, plus the icon and engine state whenever the vehicle was found in the
                // list.
                eventAggregator.GetEvent<ReceiveSendCarEvent>().Publish(vehicle);
            });
            // Each company switch makes the hub join the new company's feed. With Prism's default
            // thread option, the call runs on whatever thread published SelectedCompanyEvent.
            eventAggregator.GetEvent<SelectedCompanyEvent>().Subscribe(companyId => hub.JoinCompany(companyId));
        }

        /// <summary>
        /// Register creates a new instance on every resolve, and RegisterSingleton shares one
        /// instance for the app's lifetime. Each RegisterForNavigation pairs a page with its view
        /// model under the page's class name as the navigation key, for example "LoginPage"
        /// resolves LoginPage with LoginPageViewModel.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Swaps in the popup-capable navigation service, so popup pages registered further
            // down, such as DetailVehiclePopup, are opened through the same navigation calls as
            // ordinary pages.
            containerRegistry.RegisterPopupNavigationService();
            // One shared DisplayMessage for every consumer, unlike most services here, which are
            // transient.
            containerRegistry.RegisterSingleton<IDisplayMessage, DisplayMessage>();
            containerRegistry.Register<IAuthenticationService, AuthenticationService>();
            containerRegistry.Register<IHomeService, HomeService>();
            containerRegistry.Register<IVehicleOnlineService, VehicleOnlineService>();
            containerRegistry.Register<IRouteService, RouteService>();
            containerRegistry.Register<IDirectionService, DirectionService>();
            // The concrete class is also registered as itself, so code can inject DirectionService
            // directly. Being transient, that resolution and the interface resolution give
            // separate instances.
            containerRegistry.Register<DirectionService, DirectionService>();
            // A closed generic registration: consumers must ask for exactly
            // IRealmBaseService<RecentLocationRealm, RecentLocationResponse> to get this pairing.
            containerRegistry.Register<IRealmBaseService<RecentLocationRealm, RecentLocationResponse>, RealmBaseService<RecentLocationRealm, RecentLocationResponse>>();
            // Must stay a singleton. FollowVehicleOnlineHub attaches its handler to the resolved
            // instance, and a transient registration would hand other consumers hubs without that
            // handler and without the joined company.
            containerRegistry.RegisterSingleton<IVehicleOnlineHubService, VehicleOnlineHubService>();
            containerRegistry.Register<IStreamCameraService, StreamCameraService>();
            // Shared so that every page works with one orientation service instance.
            containerRegistry.RegisterSingleton<IScreenOrientServices, ScreenOrientServices>();
            containerRegistry.Register<IChangeCameraChannelService, ChangeCameraChannelService>();
            containerRegistry.Register<IVehicleHideService, VehicleHideService>();
            containerRegistry.Register<IVehicleGroupService, VehicleGroupService>();
            containerRegistry.Register<IKPIDriverService, KPIDriverService>();
            containerRegistry.Register<IMaintenanceService, MaintenanceService>();
            containerRegistry.Register<IEngineControlService, EngineControlService>();
            containerRegistry.Register<IPaperService, PaperService>();
            containerRegistry.Register<IAgencyService, AgencyService>();
            containerRegistry.Register<IVehicleTransportTypeService, VehicleTransportTypeService>();
            containerRegistry.Register<IContractService, ContractService>();
            containerRegistry.Register<ITransportOrderService, TransportOrderService>();
            containerRegistry.Register<IDriverInforService, DriverInforService>();
            containerRegistry.Register<ISwipeCardService, SwipeCardService>();
            containerRegistry.Register<IDeliveryPhotoService, DeliveryPhotoService>();
            containerRegistry.Register<IExpenseService, ExpenseService>();
            containerRegistry.Register<IUserService, UserService>();
            containerRegistry.Register<IShowHideColumnService, ShowHideColumnService>();
            containerRegistry.Register<IActivityDetailsService, ActivityDetailsService>();
            containerRegistry.Register<IActivitySummariesService, ActivitySummariesService>();
            // The fuel report services are registered by concrete type only, so their consumers
            // must depend on these classes rather than an interface.
            containerRegistry.Register<FuelsSummariesService, FuelsSummariesService>();
            containerRegistry.Register<FuelsSummariesTotalService, FuelsSummariesTotalService>();
            containerRegistry.Register<PourFuelService, PourFuelService>();
            containerRegistry.Register<ChartFuelService, ChartFuelService>();
            containerRegistry.Register<IReportTemperatureService, ReportTemperatureService>();
            containerRegistry.Register<IDriverBehaviorReportService, DriverBehaviorReportService>();
            containerRegistry.Register<IDriverInforService, DriverInforService>();
            containerRegistry.Register<IDownloader, Downloader>();
            containerRegistry.Register<ISpeedOversService, SpeedOversService>();
            containerRegistry.Register<ISignalLossService, SignalLossService>();
            containerRegistry.Register<IMachineVehicleService, MachineVehicleService>();
            containerRegistry.Register<IStopParkingService, StopParkingService>();
            containerRegistry.Register<IQCVN31SpeedService, QCVN31SpeedService>();
            containerRegistry.Register<IStationDetailsService, StationDetailsService>();
            containerRegistry.Register<ITransportBusinessService, TransportBusinessService>();
            containerRegistry.Register<IVerifyCodeService, VerifyCodeService>();
            containerRegistry.Register<ILanguageService, LanguageService>();
            containerRegistry.Register<IRegisterConsultService, RegisterConsultService>();
            containerRegistry.Register<ILoginNotificationService, LoginNotificationService>();
            // These go into DependencyService, not this container. They are reached through
            // DependencyService.Get, not through constructor injection.
            RegisterDeviceServices();
            // A single mapper instance is shared by all resolvers.
            containerRegistry.RegisterSingleton<IMapper, Mapper>();
            containerRegistry.Register<IThemeServices, ThemeServices>();
            // Named registrations keyed by the enum's name. Resolving ResourceDictionary with the
            // name Theme.Dark.ToString(), which is "Dark", yields a new Dark dictionary each time.
            containerRegistry.Register<ResourceDictionary, Light>(Theme.Light.ToString());
            containerRegistry.Register<ResourceDictionary, Dark>(Theme.Dark.ToString());
            containerRegistry.Register<ResourceDictionary, Custom>(Theme.Custom.ToString());
            containerRegistry.Register<IHelperService, HelperService>();
            containerRegistry.Register<INotificationService, NotificationService>();
            containerRegistry.Register<IAlertService, AlertService>();
            containerRegistry.Register<IGeocodeService, GeocodeService>();
            containerRegistry.Register<IPopupServices, PopupServices>();
            containerRegistry.Register<IAlertService, AlertService>();
            containerRegistry.Register<IGeocodeService, GeocodeService>();
            // DependencyService.Get returns null when no implementation is known, so the shared
            // HUDProvider is registered only as a fallback when the platform head provided none.
            if (DependencyService.Get<IHUDProvider>() == null)
            {
                DependencyService.Register<IHUDProvider, HUDProvider>();
            }
            containerRegistry.Register<IHelperService, HelperService>();
            containerRegistry.Register<ISupportIssueService, SupportIssueService>();
            // NavigationPage is registered without a view model so navigation paths can wrap a
            // page in it, for example "NavigationPage/LoginPage".
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<InsertLocalDBPage, InsertLocalDBPageViewModel>();
            containerRegistry.RegisterForNavigation<LoginPage, LoginPageViewModel>();
            containerRegistry.RegisterForNavigation<BaseNavigationPage, BaseNavigationPageViewModel>();
            containerRegistry.RegisterForNavigation<MainPage, MainPageViewModel>();
            containerRegistry.RegisterForNavigation<RoutePage, RouteViewModel>();
            containerRegistry.RegisterForNavigation<OnlinePage, OnlinePageViewModel>();
            // A second page bound to OnlinePageViewModel. Each navigation still resolves its own
            // view model instance, since the view model is not a singleton.
            containerRegistry.RegisterForNavigation<OnlinePageNoCluster, OnlinePageViewModel>();
            containerRegistry.RegisterForNavigation<AccountPage, AccountViewModel>();
            containerRegistry.RegisterForNavigation<DetailVehiclePopup, VehicleInfoViewModel>();
            // No view model type is given. Prism's naming convention applies only if the page asks
            // for auto-wiring.
            containerRegistry.RegisterForNavigation<PlaybackVideoPage>();
            containerRegistry.RegisterForNavigation<CameraTimeChartPage, CameraChartTimeViewModel>();
            containerRegistry.RegisterForNavigation<DevicePlaybackPage, DevicePlaybackVideoModel>();
            containerRegistry.RegisterForNavigation<VideoCloudPage, VideoCloudPageViewModel>();
            containerRegistry.RegisterForNavigation<ExportVideoPage, ExportVideoViewModel>();
            containerRegistry.RegisterForNavigation<UploadVideoPage, UploadVideoViewModel>();
            containerRegistry.RegisterForNavigation<UploadVideoProssessPage, UploadVideoProssessPageViewModel>();
            containerRegistry.RegisterForNavigation<VideoPlaybackMediaPage, VideoPlaybackMediaViewModel>();
            containerRegistry.RegisterForNavigation<VideoPlaybackMediaMutipleChannelPage, VideoPlaybackMediaMutipleChannelViewModel>();
            containerRegistry.RegisterForNavigation<PlaybackUserMessagePopup, PlaybackUserMessagePopupViewModel>();
            containerRegistry.RegisterForNavigation<ImageManagingPage, ImageManagingViewModel>();
            containerRegistry.RegisterForNavigation<ListCameraVehicle, ListCameraVehicleViewModel>();
            containerRegistry.RegisterForNavigation<ImageDetailPage, CameraDetailViewModel>();
            containerRegistry.RegisterForNavigation<ImageEditorPage, ImageEditorViewModel>();
            containerRegistry.RegisterForNavigation<ListVehiclePage, GroupListVehicleViewModel>();
            containerRegistry.RegisterForNavigation<VehicleDetailPage, VehicleDetailViewModel>();
            // Shares VehicleDetailViewModel with VehicleDetailPage. The two pages differ in
            // layout, and each gets its own view model instance.
            containerRegistry.RegisterForNavigation<VehicleDetailCameraPage, VehicleDetailViewModel>();
            containerRegistry.RegisterForNavigation<MaintenanceListPage, MaintenanceListViewModel>();
            containerRegistry.RegisterForNavigation<MaintenanceDetailPage, MaintenanceDetailViewModel>();
            containerRegistry.RegisterForNavigation<MaintenanceSelectPage, MaintenanceSelectViewModel>();
            containerRegistry.RegisterForNavigation<MaintenanceCreatePage, MaintenanceCreateViewModel>();
            containerRegistry.RegisterForNavigation<MaintenanceUpdatePage, MaintenanceUpdateViewModel>();
            containerRegistry.RegisterForNavigation<MaintenanceHistoryPage, MaintenanceHistoryViewModel>();
            containerRegistry.RegisterForNavigation<SendEngineControlPage, SendEngineControlViewModel>();
            containerRegistry.RegisterForNavigation<PaperHistoriesPage, PaperHistoriesViewModel>();
            containerRegistry.RegisterForNavigation<SelectPaperTypePage, SelectPaperTypeViewModel>();
            containerRegistry.RegisterForNavigation<BrandLookUpPage, BrandLookUpViewModel>();
            containerRegistry.RegisterForNavigation<ChangeLicensePlate, ChangeLicensePlateViewModel>();
            containerRegistry.RegisterForNavigation<ComboboxPage, ComboboxSingleSelectViewModel>();
            // SupportClientPage and SupportIssuePage share SupportIssueViewModel under different
            // navigation keys.
            containerRegistry.RegisterForNavigation<SupportClientPage, SupportIssueViewModel>();
            containerRegistry.RegisterForNavigation<SupportIssuePage, SupportIssueViewModel>();
            containerRegistry.RegisterForNavigation<SupportDetailPage, SupportDetailViewModel>();
            containerRegistry.RegisterForNavigation<SupportRequestPage, SupportRequestViewModel>();
            containerRegistry.RegisterForNavigation<SupportSelectVehiclePage, SupportSelectVehicleViewModel>();
            containerRegistry.RegisterForNavigation<SupportSelectMultiVehiclePage, SupportSelectMultiVehicleViewModel>();
            containerRegistry.RegisterForNavigation<IssueDetailPage, IssueDetailViewModel>();
            containerRegistry.RegisterForNavigation<IssueFeedbackPage, IssueFeedbackViewModel>();
            containerRegistry.RegisterForNavigation<IssueFilterPage, IssueFilterViewModel>();
            containerRegistry.RegisterForNavigation<ListIssuePage, ListIssueViewModel>();
            containerRegistry.RegisterForNavigation<SupportFeePage, SupportFeePageViewModel>();
            containerRegistry.RegisterForNavigation<ComboboxMultiSelectPage, ComboboxPageMultiSelectViewModel>();
            containerRegistry.RegisterForNavigation<ContractPage, ContractViewModel>();
            containerRegistry.RegisterForNavigation<ContractDetailPage, ContractDetailViewModel>();
            containerRegistry.RegisterForNavigation<SwipeCardPage, SwipeCardViewModel>();
            // The view model comes from another namespace, so it is named in full. The navigation
            // key is still the page's class name.
            containerRegistry.RegisterForNavigation<HistorySwipeCardPage, GPSMobile.Core.Features.HistorySwipeCardViewModel>();
            containerRegistry.RegisterForNavigation<BGTForwardPage, BGTForwardViewModel>();
            containerRegistry.RegisterForNavigation<AddBGTForwardPage, AddBGTForwardViewModel>();
            containerRegistry.RegisterForNavigation<ListDriverPage, ListDriverViewModel>();
            containerRegistry.RegisterForNavigation<TransportOrderListingPage, TransportOrderListingViewModel>();
            containerRegistry.RegisterForNavigation<CreateNewTransportOrderPage, CreateNewTransportOrderViewModel>();
            containerRegistry.RegisterForNavigation<LeaveStationPage, LeaveStationViewModel>();
            containerRegistry.RegisterForNavigation<CountPassengerPage, CountPassengerViewModel>();
            containerRegistry.RegisterForNavigation<ReplaceOrderPage, ReplaceOrderViewModel>();
            containerRegistry.RegisterForNavigation<ReplaceOrderHistoryPage, ReplaceOrderHistoryViewModel>();
            containerRegistry.RegisterForNavigation<ReturnToStationPage, ReturnToStationViewModel>();
            containerRegistry.RegisterForNavigation<ListDeliveryPhotoPage, ListDeliveryPhotoViewModel>();
            containerRegistry.RegisterForNavigation<ModifyDeliveryPhotoPage, ModifyDeliveryPhotoViewModel>();
            // Fully qualified to pick the Expense namespace types. The navigation key is the class
            // name as spelled, "ExpenceManagementPage".
            containerRegistry.RegisterForNavigation<BriviRel.Core.Views.Expense.ExpenceManagementPage, BriviRel.Core.ViewModels.Expense.ExpenceManagementViewModel>();
            containerRegistry.RegisterForNavigation<BriviRel.Core.Views.Expense.ExpenseDetailsPage, BriviRel.Core.ViewModels.Expense.ExpenseDetailsViewModel>();
            containerRegistry.RegisterForNavigation<ImportExpensePage, BriviRel.Core.ViewModels.Expense.ImportExpenseViewModel>();
            containerRegistry.RegisterForNavigation<ChangeVehiceGroupSelectVehiclePage, ChangeVehicleGroupViewModel>();
            containerRegistry.RegisterForNavigation<ChangeVehicleGroupSelectGroupPage, ChangeVehicleGroupSelectGroupViewModel>();
            containerRegistry.RegisterForNavigation<CreateEditVehicleGroupPopupPage, CreateEditVehicleGroupPopupViewModel>();
            containerRegistry.RegisterForNavigation<RankDriverPage, RankDriverPageViewModel>();
            containerRegistry.RegisterForNavigation<RankNotDriverPage, RankNotDriverPageViewModel>();
            containerRegistry.RegisterForNavigation<KpiDriverChartPage, BriviRel.Core.ViewModels.Kpi.KpiDriverChartViewModel>();
            containerRegistry.RegisterForNavigation<KpiDriverMainPage, GPSMobile.Core.Features.KpiDriverMainViewModel>();
            // Home is bound to the tabbed-child base view model, not to a page-specific one.
            containerRegistry.RegisterForNavigation<Home, BriviRel.Core.ViewModels.Base.TabbedPageChildVMBase>();
            containerRegistry.RegisterForNavigation<KpiDriverDayPage, GPSMobile.Core.Features.KpiDriverDayViewModel>();
            containerRegistry.RegisterForNavigation<KpiDriverGeneralPage, GPSMobile.Core.Features.KpiDriverGeneralViewModel>();
            containerRegistry.RegisterForNavigation<KpiDriverMonthPage, GPSMobile.Core.Features.KpiDriverMonthViewModel>();
            // Account and AccountPage both use AccountViewModel. Navigating to either key builds a
            // separate view model.
            containerRegistry.RegisterForNavigation<Account, AccountViewModel>();
            containerRegistry.RegisterForNavigation<VehicleLookUp, VehicleLookUpViewModel>();
            containerRegistry.RegisterForNavigation<VehicleGroupLookUp, VehicleGroupLookUpViewModel>();
            containerRegistry.RegisterForNavigation<SelectVehiclePage, SelectVehicleViewModel>();
            containerRegistry.RegisterForNavigation<SelectVehicleTypePage, SelectVehicleTypeViewModel>();
            containerRegistry.RegisterForNavigation<DirectionPage, DirectionViewModel>();
            containerRegistry.RegisterForNavigation<DirectionDetailForPointPage, BriviRel.Core.ViewModels.Direction.FindByPoint.DirectionDetailForPointViewModel>();
            containerRegistry.RegisterForNavigation<DirectionDetailForRoutePage, DirectionDetailForRouteViewModel>();
            containerRegistry.RegisterForNavigation<SelectExpensesTypePage, SelectExpensesTypeViewModel>();
            containerRegistry.RegisterForNavigation<SelectLocationPage, SelectLocationViewModel>();
            containerRegistry.RegisterForNavigation<FindLocationPage, FindLocationViewModel>();
            containerRegistry.RegisterForNavigation<SelectOnMapLocationPage, SelectOnMapLocationViewModel>();
            containerRegistry.RegisterForNavigation<SelectLandmarkLocationPage, SelectLandmarkLocationViewModel>();
            containerRegistry.RegisterForNavigation<SelectVehicleLocationPage, SelectVehicleLocationViewModel>();
            containerRegistry.RegisterForNavigation<SelectDeliveryOnMapPage, SelectDeliveryOnMapViewModel>();
            containerRegistry.RegisterForNavigation<SelectDeliveryOnCompanyPointPage, SelectDeliveryOnCompanyPointViewModel>();
            containerRegistry.RegisterForNavigation<VehicleHideListPage, VehicleHideViewModel>();
            containerRegistry.RegisterForNavigation<VehicleHideAddVehiclePage, VehiceHideAddVehicleViewModel>();
            containerRegistry.RegisterForNavigation<VehicleHideAddPage, VehicleHideAddViewModel>();
            containerRegistry.RegisterForNavigation<VehicleHideFilterPage, VehicleHideFilterViewModel>();
            containerRegistry.RegisterForNavigation<VehicleHideHistoryPage, VehicleHideHistoryViewModel>();
            containerRegistry.RegisterForNavigation<HideVehiclePopup, HideVehiclePopupViewModel>();
            containerRegistry.RegisterForNavigation<MenuItemLookUpPage, MenuItemLookUpViewModel>();
            containerRegistry.RegisterForNavigation<HelperPage, HelperPageViewModel>();
            containerRegistry.RegisterForNavigation<NotificationPage, NotificationPageViewModel>();
            containerRegistry.RegisterForNavigation<NotificationDetailPage, NotificationDetailPageViewModel>();
            containerRegistry.RegisterForNavigation<FavoritesConfigurationsPage, FavoritesConfigurationsPageViewModel>();
            containerRegistry.RegisterForNavigation<TutorialPage, TutorialPageViewModel>();
            containerRegistry.RegisterForNavigation<GroupListVehicleHelpPage, ListVehicleHelpViewModel>();
            containerRegistry.RegisterForNavigation<SelectDateCalendar, SelectDateCalendarViewModel>();
            containerRegistry.RegisterForNavigation<SelectDateTimeCalendar, SelectDateTimeCalendarViewModel>();
            containerRegistry.RegisterForNavigation<SelectDateTimeCalendarPopup, SelectDateTimeCalendarPopupViewModel>();
            containerRegistry.RegisterForNavigation<SelectMonthCalendar, SelectMonthCalendarViewModel>();
            containerRegistry.RegisterForNavigation<SelectRangeDateTime, SelectRangeDateTimeViewModel>();
            containerRegistry.RegisterForNavigation<ActivityDetailsReportPage, ActivityDetailsReportViewModel>();
            containerRegistry.RegisterForNavigation<ActivityDetailsDetailReportPage, ActivityDetailsDetailReportViewModel>();
            containerRegistry.RegisterForNavigation<ActivitySummariesReportPage, ActivitySummariesReportViewModel>();
            containerRegistry.RegisterForNavigation<ActivitySummariesDetailReportPage, ActivitySummariesDetailReportViewModel>();
            containerRegistry.RegisterForNavigation<FuelsSummariesReportPage, FuelsSummariesReportPageViewModel>();
            containerRegistry.RegisterForNavigation<FuelsSummariesDetailReportPage, FuelsSummariesDetailViewModel>();
            containerRegistry.RegisterForNavigation<FuelsSummariesTotalReportPage, FuelsSummariesTotalReportViewModel>();
            containerRegistry.RegisterForNavigation<FuelsSummariesTotalDetailReportPage, FuelsSummariesTotalDetailViewModel>();
            containerRegistry.RegisterForNavigation<PourFuelReportPage, PourFuelReportPageViewModel>();
            containerRegistry.RegisterForNavigation<PourFuelDetailReportPage, PourFuelDetailReportPageViewModel>();
            containerRegistry.RegisterForNavigation<ChartFuelReportPage, ChartFuelReportViewModel>();
            containerRegistry.RegisterForNavigation<TemperatureChartPage, TemperatureChartViewModel>();
            containerRegistry.RegisterForNavigation<ReportDetailTemperaturePage, ReportDetailTemperaturePageViewModel>();
            containerRegistry.RegisterForNavigation<DriverBehaviorSummaryReportPage, DriverBehaviorSummaryReportViewModel>();
            containerRegistry.RegisterForNavigation<DriverBehaviorDetailReportPage, DriverBehaviorDetailReportViewModel>();
            containerRegistry.RegisterForNavigation<DriverBehaviorFilterPage, DriverBehaviorFilterViewModel>();
            containerRegistry.RegisterForNavigation<DriverBehaviorImagePage, DriverBehaviorImageViewModel>();
            containerRegistry.RegisterForNavigation<SpeedOversReportPage, SpeedOversReportViewModel>();
            containerRegistry.RegisterForNavigation<SpeedOversDetailReportPage, SpeedOversDetailReportViewModel>();
            containerRegistry.RegisterForNavigation<SignalLossReportPage, SignalLossReportViewModel>();
            containerRegistry.RegisterForNavigation<SignalLossReportDetailPage, SignalLossReportDetailViewModel>();
            containerRegistry.RegisterForNavigation<MachineVehicleReport, MachineVehicleReportViewModel>();
            containerRegistry.RegisterForNavigation<MachineDetailVehicleReport, MachineDetailVehicleReportViewModel>();
            containerRegistry.RegisterForNavigation<StopParkingVehicleReportPage, StopParkingVehicleReportViewModel>();
            containerRegistry.RegisterForNavigation<StopParkingVehicleDetailReportPage, StopParkingVehicleDetailReportViewModel>();
            containerRegistry.RegisterForNavigation<QCVN31SpeedReportPage, QCVN31SpeedReportViewModel>();
            // StationDetails and TransportBusiness pages come from their own Views namespaces,
            // imported above for these two registrations.
            containerRegistry.RegisterForNavigation<StationDetailsPage, StationDetailsViewModel>();
            containerRegistry.RegisterForNavigation<TransportBusinessPage, TransportBusinessViewModel>();
            containerRegistry.RegisterForNavigation<DetailedFilterPage, DetailedFilterViewModel>();
            containerRegistry.RegisterForNavigation<MenuItemLookUpPage, MenuItemLookUpViewModel>();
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
            containerRegistry.RegisterForNavigation<AlertVehicleSettingPage, AlertVehicleSettingViewModel>();
            containerRegistry.RegisterForNavigation<AlertFilterSelectVehiclePage, AlertFilterSelectVehicleViewModel>();
            containerRegistry.RegisterForNavigation<ReLoginPage, ReLoginPageViewModel>();
            containerRegistry.RegisterForNavigation<LoginPreviewFeaturesPage, LoginPreviewFeaturesPageViewModel>();
            containerRegistry.RegisterForNavigation<PopupHtmlPage, PopupHtmlPageViewModel>();
            containerRegistry.RegisterForNavigation<LoginFailedByIpPopup, LoginFailedByIpPopupViewModel>();
            containerRegistry.RegisterForNavigation<ChangePasswordPage, ChangePasswordPageViewModel>();
            containerRegistry.RegisterForNavigation<ChangePassSuccessPopup, ChangePassSuccessPopupViewModel>();
            containerRegistry.RegisterForNavigation<ForgotPasswordPage, ForgotPasswordPageViewModel>();
            containerRegistry.RegisterForNavigation<VerifyCodeSMSPage, VerifyCodeSMSPageViewModel>();
            containerRegistry.RegisterForNavigation<ChangePasswordForgotPage, ChangePasswordForgotPageViewModel>();
            containerRegistry.RegisterForNavigation<NumberPhoneLoginPage, NumberPhoneLoginPageViewModel>();
            containerRegistry.RegisterForNavigation<VerifyOTPSmsPage, VerifyOTPSmsPageViewModel>();
            containerRegistry.RegisterForNavigation<LanguagePage, LanguagePageViewModel>();
            containerRegistry.RegisterForNavigation<ChangeLanguage, ChangeLanguageViewModel>();
            containerRegistry.RegisterForNavigation<RegisterConsultPage, RegisterConsultPageViewModel>();
            containerRegistry.RegisterForNavigation<NotificationPopupWhenLogin, NotificationPopupWhenLoginViewModel>();
            containerRegistry.RegisterForNavigation<NotificationPopupAfterLogin, NotificationPopupAfterLoginViewModel>();
            containerRegistry.RegisterForNavigation<HelperPage, HelperPageViewModel>();
            containerRegistry.RegisterForNavigation<FavoritesConfigurationsPage, FavoritesConfigurationsPageViewModel>();
            containerRegistry.RegisterForNavigation<TutorialPage, TutorialPageViewModel>();
            containerRegistry.RegisterForNavigation<GroupListVehicleHelpPage, ListVehicleHelpViewModel>();
            containerRegistry.RegisterForNavigation<CompanyLookUpKeyword, CompanyLookUpKeywordViewModel>();
            containerRegistry.RegisterForNavigation<SOSPage, SOSViewModel>();
            containerRegistry.RegisterForNavigation<SettingsPage, SettingsViewModel>();
            containerRegistry.RegisterForNavigation<MonitorVideoListPage, MonitorVideoListViewModel>();
            containerRegistry.RegisterForNavigation<MonitorVideoAddPage, MonitorVideoAddViewModel>();
            containerRegistry.RegisterForNavigation<VehicleCameraLookup, VehicleCameraLookupViewModel>();
            containerRegistry.RegisterForNavigation<ChangeCameraChannelPage, ChangeCameraChannelViewModel>();
            containerRegistry.RegisterForNavigation<SelectCameraChannelCategoryPage, SelectCameraChannelCategoryViewModel>();
            containerRegistry.RegisterForNavigation<ModifyCameraChannelCategoryPage, ModifyCameraChannelCategoryViewModel>();
            containerRegistry.RegisterForNavigation<SelectMultiVehiclePage, SelectMultiVehicleViewModel>();
            containerRegistry.RegisterForNavigation<VehicleCameraMultiSelect, VehicleCameraMultiSelectViewModel>();
            containerRegistry.RegisterForNavigation<StreamUserMessagePopup, StreamUserMessagePopupViewModel>();
            containerRegistry.RegisterForNavigation<RequestMoreTimePopup, RequestMoreTimePopupViewModel>();
            // Like PlaybackVideoPage, registered without an explicit view model, so its key is
            // "PackageCameraPage" and any binding comes from the page itself or the naming
            // convention.
            containerRegistry.RegisterForNavigation<PackageCameraPage>();
        }

        /// <summary>
        /// The device services the code finds through DependencyService, where the phone's head has
        /// registered none of its own: the progress overlay, the window and the push-message topics.
        /// </summary>
        private static void RegisterDeviceServices()
        {
            // DependencyService.Get builds and caches the platform's implementation when one
            // exists, so the check itself creates that instance. A platform registration always
            // wins over the fallback registered below.
            if (DependencyService.Get<IHUDProvider>() == null)
            {
                DependencyService.Register<IHUDProvider, HUDProvider>();
            }
            if (DependencyService.Get<IApplication>() == null)
            {
                // ApplicationWindow serves as the window service only when the head registered no
                // IApplication of its own.
                DependencyService.Register<IApplication, ApplicationWindow>();
            }
            if (DependencyService.Get<IFireBaseHelperService>() == null)
            {
                // Fallback push-topic helper. It must be present before OnInitialized starts the
                // push-message events, which holds because RegisterTypes runs first.
                DependencyService.Register<IFireBaseHelperService, FireBaseHelperService>();
            }
            if (DependencyService.Get<ICameraSnapShotServices>() == null)
            {
                // Fallback snapshot service, under the same rule: used only when no platform
                // implementation is found.
                DependencyService.Register<ICameraSnapShotServices, CameraSnapShotServices>();
            }
        }
    }
}
