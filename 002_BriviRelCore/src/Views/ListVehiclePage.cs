using BriviRel.Core.Resources;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    /// <summary>The vehicle list tab of the main page ("ListVehiclePage"): the company's vehicles by group (GroupListVehicleView).</summary>
    public class ListVehiclePage : ContentPage
    {
        public ListVehiclePage()
        {
            Title = MobileResource.ListVehicleTab_Label_Title;
            IconImageSource = "ic_listvehicle.png";
            NavigationPage.SetHasNavigationBar(this, false);
            Content = new GroupListVehicleView();
        }
    }
}
