/*
 * Xamarin.Forms page whose content comes entirely from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpeedOversDetailReportPage : ContentPage
    {
        public SpeedOversDetailReportPage()
        {
            // Builds the XAML-defined content; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
