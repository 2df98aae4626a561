/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FindLocationPage : ContentPage
    {
        public FindLocationPage()
        {
            // Builds the XAML-declared controls; without this call the page renders empty.
            InitializeComponent();
        }
    }
}
