using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    /// <summary>The navigation page that the app's own screens are pushed in ("BaseNavigationPage/...").</summary>
    public class BaseNavigationPage : NavigationPage
    {
        public BaseNavigationPage()
        {
        }

        public BaseNavigationPage(Page root) : base(root)
        {
        }
    }
}
