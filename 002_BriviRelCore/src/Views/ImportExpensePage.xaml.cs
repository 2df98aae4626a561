/*
 * Code-behind for a compiled XAML page that only builds its declared UI when constructed.
 */
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImportExpensePage : ContentPage
    {
        public ImportExpensePage()
        {
            // Named XAML elements stay null until this generated call loads the markup.
            InitializeComponent();
        }
    }
}
