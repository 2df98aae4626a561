/*
 * Xamarin.Forms page code-behind whose constructor only loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertSettingListingPage : ContentPage
    {
        public AlertSettingListingPage()
        {
            // Creates the XAML-declared controls; x:Name fields stay null until this runs.
            InitializeComponent();
        }
    }
}
