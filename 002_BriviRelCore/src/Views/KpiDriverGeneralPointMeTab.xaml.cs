/*
 * Code-behind for a XAML-defined content view that adds no logic beyond loading its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KpiDriverGeneralPointMeTab : ContentView
    {
        public KpiDriverGeneralPointMeTab()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
