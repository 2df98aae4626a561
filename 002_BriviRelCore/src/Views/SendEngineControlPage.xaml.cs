/*
 * Builds the engine-control sending page. After the XAML is loaded, the constructor fills a popup
 * with a password template and a button footer. It then adds five template columns to the grid
 * that lists the sent commands. Each column binds to a row property through its mapping name, and
 * the serial and plate templates get the page itself as root.
 */
namespace BriviRel.Core.Views
{
    using BriviRel.Core.Controls;
    using BriviRel.Core.ViewModels;
    using BriviRel.Entities;
    using BriviRel.Utilities;
    using Syncfusion.SfDataGrid.XForms;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using AppResource = BriviRel.Service.Resource.AppResources;

    /// <summary>
    /// Send Engine Control page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendEngineControlPage : ContentPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SendEngineControlPage"/> class.
        /// </summary>
        public SendEngineControlPage()
        {
            // Must run first, because it creates popupLayout and dataGrid from the XAML, and the
            // lines below use both.
            this.InitializeComponent();
            // The password popup (SendEngineControlPage.PasswordPopup.xaml.cs) with its buttons (.PopupButtons.xaml.cs), and the
            // columns of the commands sent (.SerialAndPlateLoaders, .TimeColumn and .ActionStatusColumns.xaml.cs).
            popupLayout.PopupView.ContentTemplate = new DataTemplate(LoadPasswordPopupTemplate);
            popupLayout.PopupView.FooterTemplate = CreateButtonsTemplate();
            // Columns show in the order they are added. Each lambda builds a new template object,
            // with root set to this page, whenever a header or cell is created.
            dataGrid.Columns.Add(new DataGridTemplateColumn { MappingName = "OrderNumber", HeaderTemplate = new DataTemplate(() => new SerialHeaderTemplate { root = this }.LoadDataTemplate()), CellTemplate = new DataTemplate(() => new SerialCellTemplate { root = this }.LoadDataTemplate()) });
            dataGrid.Columns.Add(new DataGridTemplateColumn { MappingName = "VehiclePate", HeaderTemplate = new DataTemplate(() => new VehiclePlateHeaderTemplate { root = this }.LoadDataTemplate()), CellTemplate = new DataTemplate(() => new VehiclePlateCellTemplate { root = this }.LoadDataTemplate()) });
            // The time, action and status columns take their templates from page methods rather
            // than inline lambdas.
            dataGrid.Columns.Add(new DataGridTemplateColumn { MappingName = "TimeAction", HeaderTemplate = CreateCurrentTimeHeaderTemplate(), CellTemplate = CreateCurrentTimeCellTemplate() });
            dataGrid.Columns.Add(new DataGridTemplateColumn { MappingName = "ActionStr", HeaderTemplate = CreateActionHeaderTemplate(), CellTemplate = CreateActionCellTemplate() });
            dataGrid.Columns.Add(new DataGridTemplateColumn { MappingName = "StateStr", HeaderTemplate = CreateStatusHeaderTemplate(), CellTemplate = CreateStatusCellTemplate() });
        }
    }
}
