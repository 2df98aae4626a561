/*
 * Code-behind for a Xamarin.Forms content page whose layout is defined in XAML, compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivitySummariesDetailReportPage : ContentPage
    {
        public ActivitySummariesDetailReportPage()
        {
            // Loads the XAML layout into this page, so it must run before any of the page's
            // controls are used.
            InitializeComponent();
        }
    }
}
