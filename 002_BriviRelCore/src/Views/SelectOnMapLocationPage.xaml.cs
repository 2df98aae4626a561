/*
 * Builds a page whose XAML-loaded map shows the user's position, with traffic, clustering,
 * toolbar, zoom buttons, location button and rotation turned off.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectOnMapLocationPage : ContentPage
    {
        public SelectOnMapLocationPage()
        {
            // Must run first, because it assigns the map field that the following lines configure.
            InitializeComponent();
            map.IsTrafficEnabled = false;
            map.IsUseCluster = false;
            map.MyLocationEnabled = true;
            //setting UI Google Maps Settings
            map.UiSettings.MapToolbarEnabled = false;
            map.UiSettings.ZoomControlsEnabled = false;
            map.UiSettings.MyLocationButtonEnabled = false;
            map.UiSettings.RotateGesturesEnabled = false;
        }
    }
}
