/*
 * Xamarin.Forms page code-behind that loads its XAML, then sets the list view's item template from
 * code.
 */
using BriviRel.Core.ViewModels;
using BriviRel.Entities;
using BriviRel.Utilities;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms.PlatformConfiguration;
using Device = Xamarin.Forms.Device;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DirectionDetailForRoutePage : ContentPage
    {
        public DirectionDetailForRoutePage()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which creates the XAML-named listview field;
            // before that call the field is null.
            listview.ItemTemplate = CreateRouteSummaryTemplate();
        }
    }
}
