using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    /// <summary>The account tab of the driver's KPI page: the user's account view.</summary>
    public class Account : ContentPage
    {
        public Account()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            Content = new AccountView();
        }
    }
}
