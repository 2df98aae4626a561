/*
 * Code-behind for a Xamarin.Forms page whose layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModifyDeliveryPhotoPage : ContentPage
    {
        public ModifyDeliveryPhotoPage()
        {
            // Builds the XAML-defined layout; named elements are unavailable before this call.
            InitializeComponent();
        }
    }
}
