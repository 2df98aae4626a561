/*
 * Popup page from Rg.Plugins.Popup whose content and layout come entirely from its XAML markup.
 */
using BriviRel.Core.Controls;
using BriviRel.Entities;
using Prism.Mvvm;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPopupAfterLogin : PopupPage
    {
        public NotificationPopupAfterLogin()
        {
            // Builds the compiled XAML content; without this call the popup would show nothing.
            InitializeComponent();
        }
    }
}
