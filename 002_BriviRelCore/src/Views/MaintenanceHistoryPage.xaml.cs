/*
 * Sets up a page whose list builds each row through a HistoryRowTemplate that is handed both the
 * list and the page as its parent values.
 */
using BriviRel.Entities;
using BriviRel.Utilities;
using Syncfusion.SfCalendar.XForms;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaintenanceHistoryPage : ContentPage
    {
        public MaintenanceHistoryPage()
        {
            // Runs first because it creates listHistory, which the template assignment below
            // needs.
            InitializeComponent();
            // Each visit's row is built by MaintenanceHistoryPage.HistoryRowLoader.xaml.cs.
            listHistory.ItemTemplate = new DataTemplate(() => new HistoryRowTemplate { parentValues = new object[] { listHistory, this } }.LoadDataTemplate());
        }
    }
}
