/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportDetailTemperaturePage : ContentPage
    {
        public ReportDetailTemperaturePage()
        {
            // Builds the controls declared in the XAML; named elements are unset until this
            // returns.
            InitializeComponent();
        }
    }
}
