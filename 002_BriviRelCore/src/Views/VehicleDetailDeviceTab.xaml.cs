/*
 * Code-behind for a Xamarin.Forms content view defined in XAML.
 */
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class VehicleDetailDeviceTab : ContentView
    {
        public VehicleDetailDeviceTab()
        {
            // Builds the controls declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
