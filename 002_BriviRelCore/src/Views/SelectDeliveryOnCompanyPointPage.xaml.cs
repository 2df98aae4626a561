/*
 * Xamarin.Forms page code-behind whose constructor only builds the layout declared in its XAML.
 */
using Prism.Navigation;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class SelectDeliveryOnCompanyPointPage : ContentPage
    {
        public SelectDeliveryOnCompanyPointPage()
        {
            InitializeComponent();
        }
    }
}
