/*
 * Hosts three tab pages (a time chart overview, device playback and cloud/download videos) in a
 * tabbed page, with the tabs at the bottom on Android and safe-area layout on iOS. Each tab's view
 * model is wired by Prism's view model locator only the first time that tab becomes current, and
 * three flags record which tabs are done. On every tab change, Prism's navigated-to handling then
 * runs on the current page with empty parameters.
 */
using Prism.Common;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using BriviRel.Core.Controls;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlaybackVideoPage : TabbedPageEx
    {
        private Xamarin.Forms.Page currentChildPage;
        private CameraTimeChartPage cameraTimeChartTab = new CameraTimeChartPage();
        private VideoCloudPage videoCloudPage = new VideoCloudPage();
        private DevicePlaybackPage devicePlaybackPage = new DevicePlaybackPage();
        public PlaybackVideoPage()
        {
            InitializeComponent();
            if(Device.RuntimePlatform == Device.Android)
            {
                this.On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
                // With swiping and smooth scrolling off, tabs change only by tapping the bar and
                // without a sliding animation.
                this.On<Android>().SetIsSwipePagingEnabled(false);
                this.On<Android>().SetIsSmoothScrollEnabled(false);
            }
            else
            {
                this.On<iOS>().SetUseSafeArea(true);
            }

            cameraTimeChartTab = new CameraTimeChartPage()
            {
                IconImageSource = ImageSource.FromFile("ic_camera_chart.png"),
                Title = "Tổng quan",
            };
            // Tabs appear in the order they are added: the chart overview first, then device
            // playback, then cloud.
            Children.Add(cameraTimeChartTab);

            devicePlaybackPage = new DevicePlaybackPage()
            {
                IconImageSource = ImageSource.FromFile("ic_device.png"),
                Title = "Xem thiết bị"
            };
            Children.Add(devicePlaybackPage);

            videoCloudPage = new VideoCloudPage()
            {
                IconImageSource = ImageSource.FromFile("ic_cloud.png"),
                Title = "Tải về và Cloud"
            };
            Children.Add(videoCloudPage);
        }

        /// <summary>
        /// Each flag turns true once its tab's view model is wired and stays true for the page's
        /// lifetime, so wiring happens at most once per tab.
        /// </summary>
        private bool isFirstCameraTimeChart { get; set; }
        private bool isVideoCloud { get; set; }
        private bool isDevicePlayback { get; set; }

        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();
            if (CurrentPage is CameraTimeChartPage && !isFirstCameraTimeChart)
            {
                // Bind is the callback that makes the located view model the tab's BindingContext.
                ViewModelLocationProvider.AutoWireViewModelChanged(cameraTimeChartTab, Bind);
                isFirstCameraTimeChart = true;
            }
            if (CurrentPage is DevicePlaybackPage && !isDevicePlayback)
            {
                ViewModelLocationProvider.AutoWireViewModelChanged(devicePlaybackPage, Bind);
                isDevicePlayback = true;
            }
            else if (CurrentPage is VideoCloudPage && !isVideoCloud)
            {
                ViewModelLocationProvider.AutoWireViewModelChanged(videoCloudPage, Bind);
                isVideoCloud = true;
            }

            // This runs after wiring, so on a tab's first visit its view model is already bound
            // when the navigated-to call reaches it; it runs again on every return to that tab.
            var parameters = new NavigationParameters();
            PageUtilities.OnNavigatedTo(CurrentPage, parameters);
        }

        /// <summary>
        /// Views that are not bindable objects are left unchanged.
        /// </summary>
        private static void Bind(object view, object viewModel)
        {
            if (view is BindableObject bindable)
                bindable.BindingContext = viewModel;
        }
    }
}
