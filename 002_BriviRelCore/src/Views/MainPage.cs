using BriviRel.Core.Controls;
using BriviRel.Core.Helpers;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace BriviRel.Core.Views
{
    /// <summary>
    /// The shell after sign-in ("/MainPage"): the tabs of the vehicle list, the live map, the
    /// route and the account. The map tab is OnlinePage or OnlinePageNoCluster by the user's
    /// cluster setting.
    /// </summary>
    public class MainPage : TabbedPageEx
    {
        public MainPage()
        {
            On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
            On<Android>().SetIsSwipePagingEnabled(false);
            SetDynamicResource(SelectedTabColorProperty, "MainTabSelectedColor");
            SetDynamicResource(UnselectedTabColorProperty, "MainTabUnSelectedTextColor");

            AddTab(new ListVehiclePage());
            if (MobileUserSettingHelper.EnableShowCluster)
            {
                AddTab(new OnlinePage());
            }
            else
            {
                AddTab(new OnlinePageNoCluster());
            }
            AddTab(new RoutePage());
            AddTab(new AccountPage());
        }

        private void AddTab(Page page)
        {
            ViewModelLocator.SetAutowireViewModel(page, true);
            Children.Add(page);
        }
    }
}
