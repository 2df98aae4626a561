/*
 * Code-behind for a XAML page compiled at build time, whose constructor only builds the layout
 * declared in markup.
 */
using BriviRel.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;
namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectLandmarkLocationPage : ContentPage
    {
        public SelectLandmarkLocationPage()
        {
            // Fields for named XAML elements are assigned in this call, so they are null until it
            // returns.
            InitializeComponent();
        }
    }
}
