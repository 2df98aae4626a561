/*
 * Code-behind for a Xamarin.Forms page whose layout is compiled from XAML; the constructor only
 * builds that layout.
 */
using BriviRel.Entities;
using BriviRel.Utilities;
using Prism.Navigation;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaintenanceUpdatePage : ContentPage
    {
        public MaintenanceUpdatePage()
        {
            // This creates the elements declared in XAML, so code touching named elements must run
            // after this call.
            InitializeComponent();
        }
    }
}
