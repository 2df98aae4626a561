/*
 * A popup page whose content is declared in XAML that is compiled at build time.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StreamUserMessagePopup : PopupPage
    {
        public StreamUserMessagePopup()
        {
            // Loads that XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
