using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class NumberPhoneLoginPage : ContentPage
    {
        public NumberPhoneLoginPage()
        {
            // Builds the page from its XAML; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
