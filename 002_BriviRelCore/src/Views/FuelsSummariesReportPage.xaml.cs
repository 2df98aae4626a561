/*
 * Sets up a report page whose grid allows multi-column tri-state sorting, row and column dragging,
 * extended selection and one frozen row. It then fills a four-entry popup list and makes the page
 * its own binding context.
 */
namespace BriviRel.Core.Views
{
    using System.Collections.ObjectModel;
    using Syncfusion.SfDataGrid.XForms;
    using Syncfusion.XlsIO;
    using Syncfusion.XForms.PopupLayout;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FuelsSummariesReportPage
    {
        /// <summary>
        /// Filled once by the constructor with four entries, ids 1 to 4, in the order added.
        /// </summary>
        private ObservableCollection<PopUp> PopUp { get; set; }
        private PopupView popup;

        public FuelsSummariesReportPage()
        {
            // Must run first so that dataGrid, built from the XAML, exists before its properties
            // are set.
            InitializeComponent();
            this.dataGrid.ShowGroupDropArea = false;
            this.dataGrid.AllowDraggingColumns = true;
            this.dataGrid.SortingMode = SortingMode.Multiple;
            this.dataGrid.AllowDraggingRows = true;
            this.dataGrid.NavigationMode = NavigationMode.Row;
            this.dataGrid.AllowTriStateSorting = true;
            // Keeps the first row in view while the remaining rows scroll.
            this.dataGrid.FrozenRowsCount = 1;
            this.dataGrid.SelectionMode = Syncfusion.SfDataGrid.XForms.SelectionMode.Extended;
            this.popup = new PopupView();
            this.PopUp = new ObservableCollection<PopUp>();
            this.PopUp.Add(new PopUp { Id = 1, Text = "FuelsSummariesReport_Label_PopupStart" });
            this.PopUp.Add(new PopUp { Id = 2, Text = "FuelsSummariesReport_Label_PopupEnd" });
            this.PopUp.Add(new PopUp { Id = 3, Text = "FuelsSummariesReport_Label_PopupLastLits" });
            this.PopUp.Add(new PopUp { Id = 4, Text = "FuelsSummariesReport_Label_PopupLitsConsumable" });
            // Set last, so bindings resolve against this page after the grid settings and popup
            // entries are in place.
            this.BindingContext = this;
        }
    }
}
