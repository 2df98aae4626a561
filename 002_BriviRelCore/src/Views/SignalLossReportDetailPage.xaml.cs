/*
 * Code-behind for a content page whose XAML markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignalLossReportDetailPage : ContentPage
    {
        public SignalLossReportDetailPage()
        {
            // Builds the controls declared in the XAML; without it the page shows nothing.
            InitializeComponent();
        }
    }
}
