/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MachineDetailVehicleReport : ContentPage
    {
        public MachineDetailVehicleReport()
        {
            // Builds the controls declared in XAML; they are unavailable before this call.
            InitializeComponent();
        }
    }
}
