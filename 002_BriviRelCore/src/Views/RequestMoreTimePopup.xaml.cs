/*
 * Popup page from Rg.Plugins.Popup whose layout comes entirely from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestMoreTimePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public RequestMoreTimePopup()
        {
            // Builds the XAML-declared controls; the constructor does nothing else.
            InitializeComponent();
        }
    }
}
