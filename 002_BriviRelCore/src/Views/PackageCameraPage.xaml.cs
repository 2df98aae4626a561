using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class PackageCameraPage : ContentPage
    {
        public PackageCameraPage()
        {
            // Builds the page from its XAML; named elements are null before this.
            InitializeComponent();
        }
    }
}
