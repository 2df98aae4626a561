/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectLocationPage : ContentPage
    {
        public SelectLocationPage()
        {
            // Builds the XAML-defined controls, which can't be used before this call.
            InitializeComponent();
        }
    }
}
