/*
 * Code-behind for a view whose XAML markup is compiled and whose root is a Sharpnado
 * MaterialFrame.
 */
using Sharpnado.MaterialFrame;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VehicleDefaultView : MaterialFrame
    {
        public VehicleDefaultView()
        {
            // Builds the elements declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
