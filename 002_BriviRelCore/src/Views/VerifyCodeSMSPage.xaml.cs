/*
 * Code-behind for a build-time-compiled XAML page that only loads its markup.
 */
namespace BriviRel.Core.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerifyCodeSMSPage : ContentPage
    {
        public VerifyCodeSMSPage()
        {
            // Builds the controls declared in the XAML; without it the page is empty.
            InitializeComponent();
        }
    }
}
