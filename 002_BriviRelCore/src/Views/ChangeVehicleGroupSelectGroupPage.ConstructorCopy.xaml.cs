/*
 * Builds a Xamarin.Forms page whose content is defined entirely by its compiled XAML.
 */
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeVehicleGroupSelectGroupPage : ContentPage
    {
        public ChangeVehicleGroupSelectGroupPage()
        {
            // Builds the XAML-defined controls; any named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
