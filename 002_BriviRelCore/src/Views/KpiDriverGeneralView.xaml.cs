/*
 * Code-behind for a Xamarin.Forms content view whose layout and content come from its paired XAML
 * markup.
 */
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
#pragma warning disable CS8019
using Syncfusion.XForms.TabView;

namespace BriviRel.Core.Views
{
    public partial class KpiDriverGeneralView : ContentView
    {
        public KpiDriverGeneralView()
        {
            // Loads the paired XAML and builds its elements; anything named there stays null until
            // this call runs.
            InitializeComponent();
        }
    }
}
