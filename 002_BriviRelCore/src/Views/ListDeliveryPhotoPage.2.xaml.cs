using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListDeliveryPhotoPage : ContentPage
    {
        public ListDeliveryPhotoPage()
        {
            // Builds the compiled XAML layout; named elements are null until this runs.
            InitializeComponent();
        }

    }
}
