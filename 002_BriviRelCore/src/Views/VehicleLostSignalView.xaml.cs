/*
 * Code-behind for a XAML view based on MaterialFrame, with its XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VehicleLostSignalView : Sharpnado.MaterialFrame.MaterialFrame
    {
        public VehicleLostSignalView()
        {
            // Builds the elements declared in the XAML, which do not exist before this call.
            InitializeComponent();
        }
    }
}
