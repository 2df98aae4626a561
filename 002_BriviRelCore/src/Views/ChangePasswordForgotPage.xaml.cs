/*
 * Builds a Xamarin.Forms page from compiled XAML and keeps the hardware back button from leaving
 * it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordForgotPage : ContentPage
    {
        public ChangePasswordForgotPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press handled, so navigation does not pop this page.
            return true;
        }
    }
}
