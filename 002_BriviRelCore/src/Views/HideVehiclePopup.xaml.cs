/*
 * Defines a popup page whose constructor builds the interface declared in its compiled XAML
 * markup.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HideVehiclePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public HideVehiclePopup()
        {
            // Creates the XAML-declared elements; code touching them must run after this.
            InitializeComponent();
        }
    }
}
