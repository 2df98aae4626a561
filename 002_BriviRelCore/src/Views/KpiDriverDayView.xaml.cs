/*
 * Code-behind for a XAML-defined view; its constructor only loads the markup.
 */
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{

    public partial class KpiDriverDayView : ContentView
    {
        public KpiDriverDayView()
        {
            // Builds the view's element tree from its XAML markup.
            InitializeComponent();
        }
    }
}
