/*
 * Shows a page whose map opens centered on the saved Settings latitude and longitude at zoom level
 * 6.
 */
using BriviRel.Core.Models;
using Xamarin.Forms.GoogleMaps;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageDetailPage : ContentPage
    {
        public ImageDetailPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates Map from the XAML.
            Map.InitialCameraUpdate = CameraUpdateFactory.NewPositionZoom(new Position(Settings.Latitude, Settings.Longitude), 6);
        }
    }
}
