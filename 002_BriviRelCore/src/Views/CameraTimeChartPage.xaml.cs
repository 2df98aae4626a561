/*
 * A Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CameraTimeChartPage : ContentPage
    {
        public CameraTimeChartPage()
        {
            // Builds the XAML-defined controls, which do not exist until this runs.
            InitializeComponent();
        }
    }
}
