/*
 * Builds a compiled-XAML material frame whose constructor loads its markup and then fills the
 * expiration-date label from a shared resource string.
 */
using System.Runtime.CompilerServices;
using BriviRel.Core;
using BriviRel.Core.Views;
using BriviRel.Core.Controls;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism;
using Prism.Ioc;



namespace BriviRel.Core.Views
{
    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class VehicleExpiredView : global::Sharpnado.MaterialFrame.MaterialFrame
    {
        public VehicleExpiredView()
        {
            this.InitializeComponent();
            // This must follow InitializeComponent, which creates the label field from the XAML;
            // any text the markup set is overwritten here.
            lblExpriedDate.Text = Core.Resources.MobileResource.ListVehicle_Label_Vehicle_Expiration_Date;
            
        }
    }
}
