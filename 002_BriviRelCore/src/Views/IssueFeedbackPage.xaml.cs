/*
 * A Xamarin.Forms page whose layout comes entirely from its build-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IssueFeedbackPage : ContentPage
    {
        public IssueFeedbackPage()
        {
            // Loads the XAML-declared controls; they do not exist before this call.
            InitializeComponent();
        }
    }
}
