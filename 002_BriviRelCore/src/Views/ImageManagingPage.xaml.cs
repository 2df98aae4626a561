using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    /// <summary>The images the cameras took on a day, in the cards of one image a row (Template1Image) or two columns (Template4Image), switched from the toolbar.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageManagingPage : ContentPage
    {
        public ImageManagingPage()
        {
            InitializeComponent();
        }
    }
}
