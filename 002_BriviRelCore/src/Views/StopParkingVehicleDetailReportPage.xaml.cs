/*
 * Code-behind for a Xamarin.Forms page whose layout comes from build-time compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StopParkingVehicleDetailReportPage : ContentPage
    {
        public StopParkingVehicleDetailReportPage()
        {
            // Builds the XAML-declared controls, so it must run before any code touches them.
            InitializeComponent();
        }
    }
}
