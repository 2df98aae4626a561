/*
 * Popup page whose constructor only loads its layout from XAML, which is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupListVehicleHelpPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public GroupListVehicleHelpPage()
        {
            // Creates the controls declared in the page's XAML; without this call the popup stays
            // empty.
            InitializeComponent();
        }
    }
}
