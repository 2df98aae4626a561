using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    /// <summary>The images a vehicle's camera took on a day; a tapped one opens its detail.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageManagingPage : ContentPage
    {
        public ImageManagingPage()
        {
            InitializeComponent();
        }
    }
}
