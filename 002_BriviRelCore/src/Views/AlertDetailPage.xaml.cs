/*
 * Code-behind for a page whose map starts centred on the stored Settings coordinates at zoom 6.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertDetailPage : ContentPage
    {
        public AlertDetailPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which creates the named map field.
            map.InitialCameraUpdate = CameraUpdateFactory.NewPositionZoom(new Position(Settings.Latitude, Settings.Longitude), 6);
        }
    }
}
