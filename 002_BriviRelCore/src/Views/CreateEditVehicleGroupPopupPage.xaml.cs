/*
 * Code-behind for a ContentPage whose layout lives in compiled XAML; all its visuals come from
 * that markup, and it adds no behaviour of its own.
 */
using BriviRel.Entities;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Buttons;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateEditVehicleGroupPopupPage : ContentPage
    {
        public CreateEditVehicleGroupPopupPage()
        {
            // Builds the controls declared in the XAML; without this call the page stays empty and
            // any named elements remain null.
            InitializeComponent();
        }
    }
}
