using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    /// <summary>Sign-in refused by the network address; its view model is Authentication.LoginFailedByIpPopupViewModel.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginFailedByIpPopup : PopupPage
    {
        public LoginFailedByIpPopup()
        {
            InitializeComponent();
        }
    }
}
