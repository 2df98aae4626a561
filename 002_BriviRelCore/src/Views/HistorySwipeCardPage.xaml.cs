/*
 * Code-behind for a compiled-XAML Xamarin.Forms page whose constructor only loads its markup.
 */
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistorySwipeCardPage : ContentPage
    {
        public HistorySwipeCardPage()
        {
            // Named XAML elements stay null until this runs.
            InitializeComponent();
        }
    }
}
