/*
 * Code-behind for a Xamarin.Forms page whose layout comes entirely from its compiled XAML.
 */
namespace BriviRel.Core.Views
{
    using Helpers;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PourFuelDetailReportPage : ContentPage
    {
        public PourFuelDetailReportPage()
        {
            // Builds the XAML-defined controls, so code using them must run after this call.
            InitializeComponent();
        }
    }
}
