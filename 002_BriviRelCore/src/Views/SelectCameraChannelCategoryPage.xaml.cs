/*
 * Code-behind for a page whose XAML is compiled at build time; it adds no logic.
 */
using Syncfusion.Data.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectCameraChannelCategoryPage : ContentPage
    {
        public SelectCameraChannelCategoryPage()
        {
			// Named XAML elements are null until this runs.
			InitializeComponent();
        }
    }
}
