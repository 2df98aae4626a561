/*
 * Code-behind for a Xamarin.Forms view whose layout comes from its XAML, compiled at build time.
 */
using Syncfusion.ListView.XForms;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IssueListView : ContentView
    {

        public IssueListView()
        {
            // Builds the XAML-defined children; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
