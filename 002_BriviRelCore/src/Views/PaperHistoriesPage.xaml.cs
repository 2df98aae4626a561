/*
 * Xamarin.Forms page code-behind whose constructor does nothing beyond loading the layout declared
 * in its XAML.
 */
using Syncfusion.ListView.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class PaperHistoriesPage : ContentPage
    {
        public PaperHistoriesPage()
        {
            InitializeComponent();
        }
    }
}
