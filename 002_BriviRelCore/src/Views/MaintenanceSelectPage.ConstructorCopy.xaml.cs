/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time; construction only
 * loads that markup.
 */
using BriviRel.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaintenanceSelectPage : ContentPage
    {
        public MaintenanceSelectPage()
        {
            // Builds the controls declared in the page's XAML; without this call the page stays
            // empty.
            InitializeComponent();
        }
    }
}
