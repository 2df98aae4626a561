/*
 * Code-behind for a Xamarin.Forms content page whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectVehicleTypePage : ContentPage
    {
        public SelectVehicleTypePage()
        {
            // Builds the page's controls from its XAML; they can't be used before this runs.
            InitializeComponent();
        }
    }
}
