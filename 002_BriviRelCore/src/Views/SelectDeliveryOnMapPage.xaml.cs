/*
 * Builds a map page with the map toolbar, zoom buttons, my-location button and rotate gestures
 * turned off.
 */
using BriviRel.Utilities.Constant;
using Prism.Services;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectDeliveryOnMapPage : ContentPage
    {
        public SelectDeliveryOnMapPage()
        {
            InitializeComponent();
            // InitializeComponent assigns the map field from the XAML, so these settings must
            // follow it or map is null.
            map.UiSettings.MapToolbarEnabled = false;
            map.UiSettings.ZoomControlsEnabled = false;
            map.UiSettings.ZoomControlsEnabled = false;
            map.UiSettings.MyLocationButtonEnabled = false;
            map.UiSettings.RotateGesturesEnabled = false;
        }
    }
}
