/*
 * On construction, loads the markup, gives the days layout a row template for each item, then
 * shows the trackball.
 */
using BriviRel.Core.ViewModels;
using Microsoft.AppCenter.Analytics;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KpiDriverMonthPointMeTab : ContentView
    {

        public KpiDriverMonthPointMeTab()
        {
            // Must run first, because it assigns the named elements days and trackball used below.
            InitializeComponent();
            BindableLayout.SetItemTemplate(days, new DataTemplate(CreatePointMeRowTemplate));
            trackball.Show(10, 20);
        }
    }
}
