/*
 * Code-behind for a Xamarin.Forms page whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateNewTransportOrderPage : ContentPage
    {
        public CreateNewTransportOrderPage()
        {
            // Builds the XAML controls; named elements stay null until this has run.
            InitializeComponent();
        }
    }
}
