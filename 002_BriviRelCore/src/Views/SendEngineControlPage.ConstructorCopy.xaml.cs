/*
 * Constructs the page by loading its XAML layout, which is compiled at build time.
 */
using BriviRel.Utilities;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendEngineControlPage : ContentPage
    {
        public SendEngineControlPage()
        {
            // Creates the elements named in the XAML, so nothing may use them before this call.
            InitializeComponent();
        }
    }
}
