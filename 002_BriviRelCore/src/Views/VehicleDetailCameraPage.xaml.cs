/*
 * Xamarin.Forms page code-behind whose constructor only builds the layout declared in its XAML
 * markup.
 */
using BriviRel.Core.ViewModels;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
#pragma warning disable 108,114
namespace BriviRel.Core.Views
{
    public partial class VehicleDetailCameraPage : ContentPage
    {

        public VehicleDetailCameraPage()
        {
            // Fields for named XAML elements stay null until this call returns.
            InitializeComponent();
        }
    }
}
