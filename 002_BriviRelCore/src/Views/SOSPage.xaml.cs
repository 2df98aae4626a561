/*
 * Code-behind building a Xamarin.Forms page from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SOSPage : ContentPage
    {
        public SOSPage()
        {
            // Controls declared in XAML exist only after this call.
            InitializeComponent();
        }
    }
}
