/*
 * Sets up a compiled XAML page, then fills its search box placeholder, placeholder color and
 * empty-result message from localized resources.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BrandLookUpPage : ContentPage
    {
        public BrandLookUpPage()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which creates the SearchText and noData
            // controls that these lines set.
            SearchText.Placeholder = BriviRel.Core.Resources.MobileResource.BrandLookUp_Search;
            SearchText.PlaceholderColor = Color.FromHex("#CED6E0");
            noData.Text = BriviRel.Core.Resources.MobileResource.BrandLookUp_NoData;
        }
    }
}
