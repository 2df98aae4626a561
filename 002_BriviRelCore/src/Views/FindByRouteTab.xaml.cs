/*
 * Shows a map with a sliding info box at the bottom. The constructor sets up the map, places the
 * box one page height below view and subscribes to a bool event. Each event slides the box in or
 * out only when the value changes, and moves the map padding and control margin along with it. The
 * map's own-location layer is turned on once the location permission check passes.
 */
using BriviRel.Core.Helpers;
using Prism.Events;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FindByRouteTab : ContentView
    {
        private readonly IEventAggregator _eventAggregator;

        private int pageHeight;

        /// <summary>
        /// Holds the last value received, so a repeat of the same value starts no new animation.
        /// </summary>
        private bool IsShowBoxInfo;

        public FindByRouteTab()
        {
            InitializeComponent();
            _eventAggregator = App.Current.Container.Resolve<IEventAggregator>();
            _eventAggregator.GetEvent<ShowHideDirectionInfoForRouteViewEvent>().Subscribe(ShowHideBoxInfo);
            map.IsUseCluster = false;
            map.IsTrafficEnabled = false;
            map.UiSettings.ZoomGesturesEnabled = true;
            map.UiSettings.ZoomControlsEnabled = false;
            map.UiSettings.RotateGesturesEnabled = false;
            // Read once here and used as the off-screen offset for both slide directions.
            pageHeight = (int)Application.Current.MainPage.Height;
            boxInfo.TranslationY = pageHeight;
            GetGpsLocation();
        }

        private void ShowHideBoxInfo(bool isShowBoxInfo)
        {
            // Animate calls this on each frame with the current interpolated offset.
            var fixTranslationY = new System.Action<double>((input) => boxInfo.TranslationY = input);

            if (isShowBoxInfo && IsShowBoxInfo == false)
            {
                SetPaddingWithFooter();
                // Slides from pageHeight to 0 over 300 ms, at a 16 ms frame rate.
                boxInfo.Animate("animBoxInfo", fixTranslationY, pageHeight, 0, 16, 300, Easing.CubicInOut);
            }
            else if (!isShowBoxInfo && IsShowBoxInfo == true)
            {
                SetNoPaddingWithFooter();
                boxInfo.Animate("animBoxInfo", fixTranslationY, 0, pageHeight, 16, 300, Easing.CubicInOut);
            }

            IsShowBoxInfo = isShowBoxInfo;
        }

        private void SetPaddingWithFooter()
        {
            var height = boxInfo.HeightRequest;
            map.Padding = new Thickness(0, 0, 0, (int)height);
            // With a HeightRequest of 120, the map gets 120 of bottom padding and the controls a
            // bottom margin of 155, so both clear the box.
            boxControls.Margin = new Thickness(20, 0, 20, (int)height + 35);
        }

        private void SetNoPaddingWithFooter()
        {
            map.Padding = new Thickness(0, 0, 0, 0);
            boxControls.Margin = new Thickness(20);
        }

        private async void GetGpsLocation()
        {
            // The location layer is enabled only when the check returns true.
            if (await PermissionHelper.CheckLocationPermissions())
            {
                map.MyLocationEnabled = true;
            }
        }
    }
}
