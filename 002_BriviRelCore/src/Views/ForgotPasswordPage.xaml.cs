/*
 * Code-behind for a Xamarin.Forms page whose layout lives in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordPage : ContentPage
    {
        public ForgotPasswordPage()
        {
            // Loads the XAML-defined controls.
            InitializeComponent();
        }
    }
}
