/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MonitorVideoAddPage : ContentPage
    {
        public MonitorVideoAddPage()
        {
            // Builds the XAML-defined controls, so named elements stay null before this call.
            InitializeComponent();
        }
    }
}
