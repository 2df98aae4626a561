/*
 * Shows a map with an info box that slides up from the bottom of the page. The constructor gets
 * the Prism event aggregator and subscribes ShowHideBoxInfo to a bool event that shows or hides
 * the box. It then sets up the map, moves the box below the visible page, and starts an unawaited
 * location-permission check. Showing the box slides it up and pads the map and controls above it,
 * and hiding it undoes both. The IsShowBoxInfo field keeps the last state, so a repeated event
 * with the same value does nothing.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.ViewModels;
using Prism;
using Prism.Events;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FindByPointTab : ContentView
    {
        #region Fields
        private readonly IEventAggregator _eventAggregator;
        #endregion

        #region Properties
        private int pageHeight;
        private bool IsShowBoxInfo;
        #endregion

        #region Ctor
        public FindByPointTab()
        {
            InitializeComponent();
            _eventAggregator = PrismApplicationBase.Current.Container.Resolve<IEventAggregator>();
            _eventAggregator.GetEvent<ShowHideDirectionInfoForPointViewEvent>().Subscribe(ShowHideBoxInfo);

            map.IsUseCluster = false;
            map.IsTrafficEnabled = false;
            map.UiSettings.ZoomGesturesEnabled = true;
            map.UiSettings.ZoomControlsEnabled = false;
            map.UiSettings.RotateGesturesEnabled = false;

            // The main page height is read only once, here. It serves as the box's hidden offset
            // and as the start or end point of both animations.
            pageHeight = (int)Application.Current.MainPage.Height;
            boxInfo.TranslationY = pageHeight;
            GetGpsLocation();
        }
        #endregion

        #region Methods
        private void ShowHideBoxInfo(bool isShowBoxInfo)
        {
            Easing easing = Easing.CubicInOut;
            void action(double input) => boxInfo.TranslationY = input;
            // Only a real change of state animates. For example, after a true event a second true
            // event finds IsShowBoxInfo already true and is skipped.
            if (isShowBoxInfo && !IsShowBoxInfo)
            {
                SetPaddingWithFooter();
                boxInfo.Animate("animBoxInfo",
                                action,
                                pageHeight,
                                0,
                                finished: null,
                                easing: easing);
            }
            else if (!isShowBoxInfo && IsShowBoxInfo)
            {
                SetNoPaddingWithFooter();
                boxInfo.Animate("animBoxInfo",
                                action,
                                0,
                                pageHeight,
                                finished: null,
                                easing: easing);
            }
            IsShowBoxInfo = isShowBoxInfo;
        }

        private void SetPaddingWithFooter()
        {
            double boxInfoHeightRequest = boxInfo.HeightRequest;
            map.Padding = new Thickness(0, 0, 0, (int)boxInfoHeightRequest);
            // With HeightRequest 120 the bottom margin is 155, so the controls sit 35 above the
            // box.
            boxControls.Margin = new Thickness(20, 0, 20, (int)boxInfoHeightRequest + 35);
        }

        private void SetNoPaddingWithFooter()
        {
            map.Padding = new Thickness(0, 0, 0, 0);
            boxControls.Margin = new Thickness(20);
        }

        private async void GetGpsLocation()
        {
            // The map's my-location layer is turned on only if the permission check returns true.
            bool isPermissionGranted = await PermissionHelper.CheckLocationPermissions();
            if (isPermissionGranted)
            {
                map.MyLocationEnabled = true;
            }
        }
        #endregion
    }
}
