/*
 * Xamarin.Forms page that loads its compiled XAML layout, then gives the vehicle list its item
 * template.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddBGTForwardPage : ContentPage
    {
        public AddBGTForwardPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which assigns the named listVehicle field; before
            // that call it is null.
            listVehicle.ItemTemplate = CreateVehicleItemTemplate();
        }
    }
}
