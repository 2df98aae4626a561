/*
 * A Xamarin.Forms ContentView whose layout is built from XAML compiled at build time.
 */
using Xamarin.Forms;
using Syncfusion.SfDataGrid.XForms;
using BriviRel.Entities;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FollowVehiclePlateTab : ContentView
    {
        public FollowVehiclePlateTab()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
