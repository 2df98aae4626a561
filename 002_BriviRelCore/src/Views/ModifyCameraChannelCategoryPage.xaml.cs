/*
 * Code-behind for a popup page derived from the Rg.Plugins.Popup PopupPage that adds no behaviour
 * beyond loading its XAML-declared layout.
 */
using BriviRel.Core.Effects;
using BriviRel.Core.Helpers;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModifyCameraChannelCategoryPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ModifyCameraChannelCategoryPage()
        {
            // Builds the controls declared in the XAML; named elements stay null until this call
            // runs.
            InitializeComponent();
        }
    }
}
