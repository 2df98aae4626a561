/*
 * Xamarin.Forms page whose content comes entirely from its XAML, which is compiled at build time.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VehicleHideListPage : ContentPage
    {
        public VehicleHideListPage()
        {
            // Builds the XAML-declared controls, which are null until this call returns.
            InitializeComponent();
        }
    }
}
