/*
 * Content view whose layout comes from its compiled XAML, built when the constructor runs.
 */
using Syncfusion.SfChart.XForms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KpiDriverDaySafeTab : ContentView
    {
        public KpiDriverDaySafeTab()
        {
            // Builds the XAML-declared elements; named elements stay null until this call.
            InitializeComponent();
        }
    }
}
