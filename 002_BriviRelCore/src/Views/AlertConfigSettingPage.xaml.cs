/*
 * Code-behind for a Xamarin.Forms page whose layout is compiled from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertConfigSettingPage : ContentPage
    {
        public AlertConfigSettingPage()
        {
            // Builds the XAML-defined controls, so it must run before they are used.
            InitializeComponent();
        }
    }
}
