/*
 * Code-behind for a content view whose XAML markup is compiled at build time; it adds no logic of
 * its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Syncfusion.XForms.TabView;
using Prism.Mvvm;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KpiDriverMonthView : ContentView
    {
        public KpiDriverMonthView()
        {
            // Builds the child controls from the XAML, so named elements are null until this call.
            InitializeComponent();
        }
    }
}
