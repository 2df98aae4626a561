using BriviRel.Core.Resources;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    /// <summary>The account tab of the main page: the signed-in user and the account menu (AccountView).</summary>
    public class AccountPage : ContentPage
    {
        public AccountPage()
        {
            Title = MobileResource.AccountTab_Label_MyInformation;
            IconImageSource = "ic_account.png";
            NavigationPage.SetHasNavigationBar(this, false);
            Content = new AccountView();
        }
    }
}
