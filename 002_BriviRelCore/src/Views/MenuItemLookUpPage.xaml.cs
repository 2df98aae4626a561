/*
 * Builds the page from its compiled XAML, then sets the empty-list label and search placeholder
 * from localized resource strings.
 */
using BriviRel.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuItemLookUpPage : ContentPage
    {
        public MenuItemLookUpPage()
        {
            // Must run first, because it assigns the named XAML controls used below.
            InitializeComponent();

            noData.Text = MobileResource.Common_NoData;

            searchBarIOS.Placeholder = MobileResource.Common_Message_SearchText;
        }
    }
}
