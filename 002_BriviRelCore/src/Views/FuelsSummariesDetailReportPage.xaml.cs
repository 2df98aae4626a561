/*
 * Content page whose UI comes wholly from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FuelsSummariesDetailReportPage : ContentPage
    {
        public FuelsSummariesDetailReportPage()
        {
            // Builds that layout; named controls stay null until it runs.
            InitializeComponent();
        }
    }
}
