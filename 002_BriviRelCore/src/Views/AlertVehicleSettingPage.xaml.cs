/*
 * Xamarin.Forms page code-behind, compiled from XAML, with no logic beyond loading its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertVehicleSettingPage : ContentPage
    {
        public AlertVehicleSettingPage()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
