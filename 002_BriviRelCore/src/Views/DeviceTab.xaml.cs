/*
 * Sizes the page's top layout from the display height: a fixed fraction of it normally, and the
 * full height when navigation passes a true "FullScreen" flag.
 */
using BriviRel.Core.Resources;
using Prism.Navigation;
using Syncfusion.XForms.Buttons;
using System.ComponentModel;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace BriviRel.Core.Views
{
    [DesignTimeVisible(false)]
    public partial class DeviceTab : ContentPage, INavigationAware
    {
        /// <summary>
        /// Pixels divided by density gives device-independent units, the same units HeightRequest
        /// uses; it is read once per page instance.
        /// </summary>
        readonly double portraitHeight = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Height / Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Density;
        /// <summary>
        /// Divisor for the normal height, e.g. a 640-unit display gives 640 / 3.2 = 200 units.
        /// </summary>
        readonly double videoHeightRatio = 3.2;

        public DeviceTab()
        {
            InitializeComponent();
            entrySearch.Placeholder = MobileResource.Online_Label_SeachVehicle2;
            txtlstvideo.Text = MobileResource.Camera_Lable_ListVideo;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, so the reduced height returns even after full screen.
            mainTopLayout.HeightRequest = portraitHeight / videoHeightRatio;
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Without the key the current height is kept.
            if (parameters.ContainsKey("FullScreen"))
            {
                bool isLandscape = parameters.GetValue<bool>("FullScreen");
                if (isLandscape)
                    OrientChangedToLanscape();
                else
                    OrientChangedToVetical();
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        void OrientChangedToLanscape()
        {
            mainTopLayout.HeightRequest = portraitHeight;
        }

        void OrientChangedToVetical()
        {
            mainTopLayout.HeightRequest = portraitHeight / videoHeightRatio;
        }
    }
}
