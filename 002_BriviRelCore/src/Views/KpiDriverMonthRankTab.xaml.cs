/*
 * Code-behind for a Xamarin.Forms view whose layout comes from build-time compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KpiDriverMonthRankTab : ContentView
    {
        public KpiDriverMonthRankTab()
        {
            // Builds the XAML layout; named XAML elements are null before this call.
            InitializeComponent();
        }
    }
}
