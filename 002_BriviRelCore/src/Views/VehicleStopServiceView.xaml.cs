/*
 * Builds a Material-style frame from its compiled XAML, then fills the stopping-date label with
 * text from the localized resources.
 */
using BriviRel.Core.Resources;
using BriviRel.Entities;
using Sharpnado.MaterialFrame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VehicleStopServiceView : MaterialFrame
    {
        public VehicleStopServiceView()
        {
            InitializeComponent();

            // This must follow InitializeComponent, because that call assigns the XAML-named label
            // field.
            this.lblStoppingDate.Text = MobileResource.ListVehicle_Label_Vehicle_Stop_Date;
        }
    }
}
