using BriviRel.Core.Views.PartialView;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    /// <summary>
    /// The home tab of the driver's KPI page: the title bar, with the menu, the notices, the alerts
    /// and SOS; a menu item picked comes back to its view model, which opens it.
    /// </summary>
    public class Home : ContentPage
    {
        public Home()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            Content = new StackLayout { Children = { new TitleBarView() } };
        }
    }
}
