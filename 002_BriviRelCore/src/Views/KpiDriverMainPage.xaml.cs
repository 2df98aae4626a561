/*
 * Builds a bottom-tabbed container of five child pages and wires each child's view model only the
 * first time its tab is shown. The constructor applies platform options, creates and adds the
 * children, then marks the page loaded and selects the general tab. On each later tab switch,
 * OnCurrentPageChanged asks Prism's ViewModelLocationProvider for a view model on a tab's first
 * visit and hands it to Bind, which sets it as the page's BindingContext. On every switch it then
 * raises Prism's navigated-to handling with empty parameters.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.ViewModels;
using BriviRel.Utilities;
using Prism.Common;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Page = Xamarin.Forms.Page;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KpiDriverMainPage : TabbedPageEx
    {
        Page currentChildPage;

        /// <summary>
        /// Stays false until all children are added, so tab changes raised during construction skip
        /// wiring and navigation callbacks.
        /// </summary>
        private bool isLoaded { get; set; }
        /// <summary>
        /// One first-visit flag per tab; each starts true and is cleared once that tab's view model
        /// is wired, so a revisited tab is not rewired.
        /// </summary>
        private bool isFirstLoadHomeTab { get; set; } = true;
        private bool isFirstLoadDayTab { get; set; } = true;
        private bool isFirstLoadGeneralTab { get; set; } = true;
        private bool isFirstLoadMonthTab { get; set; } = true;
        private bool isFirstLoadAccountTab { get; set; } = true;
        Home kpiDriverHomePage = new Home();
        KpiDriverDayPage kpiDriverDayPage = new KpiDriverDayPage();
        KpiDriverGeneralPage kpiDriverGeneralPage = new KpiDriverGeneralPage();
        KpiDriverMonthPage kpiDriverMonthPage = new KpiDriverMonthPage();
        Account kpiDriverAccountPage = new Account();
        public KpiDriverMainPage()
        {
            InitializeComponent();
            // On Android the tabs sit at the bottom and change only by tapping, with no swipe or
            // animated scrolling; other platforms get safe-area insets instead.
            if (Device.RuntimePlatform == Device.Android)
            {
                On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
                On<Android>().SetIsSwipePagingEnabled(false);
                On<Android>().SetIsSmoothScrollEnabled(false);
            }
            else
            {
                On<iOS>().SetUseSafeArea(true);              
            }

            kpiDriverHomePage = new Home
            {
                IconImageSource = "ic_home.png",
                Title = "Trang chủ"
            };

            this.Children.Add(kpiDriverHomePage);

            kpiDriverDayPage = new KpiDriverDayPage
            {
                IconImageSource = "ic_day.png",
                Title = "Ngày"
            };

            this.Children.Add(kpiDriverDayPage);

            kpiDriverGeneralPage = new KpiDriverGeneralPage
            {
                IconImageSource = "ic_general.png",
                Title = "Tổng quan"
            };

            this.Children.Add(kpiDriverGeneralPage);

            kpiDriverMonthPage = new KpiDriverMonthPage
            {
                IconImageSource = "ic_month.png",
                Title = "Tháng"
            };

            this.Children.Add(kpiDriverMonthPage);

            kpiDriverAccountPage = new Account
            {
                IconImageSource = "ic_account.png",
                Title = "Tài khoản"
            };

            this.Children.Add(kpiDriverAccountPage);

            // Set just before the start tab is chosen, so this assignment runs the first-visit
            // wiring for the general tab.
            isLoaded = true;
            this.CurrentPage = kpiDriverGeneralPage;
        }

        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();

            if (isLoaded)
            {
                // The else-if chain wires at most one page per change. Example: the first visit to
                // the month tab wires kpiDriverMonthPage and clears isFirstLoadMonthTab, and a
                // second visit skips every branch.
                if (CurrentPage is Home && isFirstLoadHomeTab)
                {
                    ViewModelLocationProvider.AutoWireViewModelChanged(kpiDriverHomePage, Bind);
                    isFirstLoadHomeTab = false;
                }
                else if (CurrentPage is KpiDriverDayPage && isFirstLoadDayTab)
                {
                    ViewModelLocationProvider.AutoWireViewModelChanged(kpiDriverDayPage, Bind);
                    isFirstLoadDayTab = false;
                }
                else if (CurrentPage is KpiDriverGeneralPage && isFirstLoadGeneralTab)
                {
                    ViewModelLocationProvider.AutoWireViewModelChanged(kpiDriverGeneralPage, Bind);
                    isFirstLoadGeneralTab = false;
                }
                else if (CurrentPage is KpiDriverMonthPage && isFirstLoadMonthTab)
                {
                    ViewModelLocationProvider.AutoWireViewModelChanged(kpiDriverMonthPage, Bind);
                    isFirstLoadMonthTab = false;
                }
                else if (CurrentPage is Account && isFirstLoadAccountTab)
                {
                    ViewModelLocationProvider.AutoWireViewModelChanged(kpiDriverAccountPage, Bind);
                    isFirstLoadAccountTab = false;
                }
                // Runs on every tab change after loading, whether or not it is a first visit, with
                // a fresh empty parameter set.
                var navigationParameters = new NavigationParameters();
                PageUtilities.OnNavigatedTo((ContentPage)CurrentPage, navigationParameters);

            }
        }

        /// <summary>
        /// Callback for AutoWireViewModelChanged; a view that is not a BindableObject gets no
        /// binding context.
        /// </summary>
        private static void Bind(object view, object viewModel)
        {
            var bindable = view as BindableObject;
            if (bindable != null)
            {
                bindable.BindingContext = viewModel;
            }
        }


    }
}
