// Stand-in for Syncfusion.SfDataGrid.XForms (not served by any registry here): the table summary
// rows a grid holds, and the label and cell types its summary-cell renderers work on.
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms
{
    public class GridTableSummaryRow
    {
        /// <summary>When true the summary is shown as one text across the row.</summary>
        public bool ShowSummaryInRow { get; set; }
    }

    /// <summary>The label a grid cell shows its text in.</summary>
    public class SfLabel : Label
    {
    }

    /// <summary>One cell of a grid row: its column and the text it shows.</summary>
    public class DataColumnBase
    {
        internal DataColumnBase(GridColumn gridColumn, string displayText)
        {
            GridColumn = gridColumn;
            DisplayText = displayText;
        }

        internal GridColumn GridColumn { get; }

        internal string DisplayText { get; }
    }
}

namespace Syncfusion.SfDataGrid.XForms.Renderers
{
    /// <summary>Fills the label of a table summary cell; subclasses restyle it after the base call.</summary>
    public class GridTableSummaryCellRenderer
    {
        public virtual void OnInitializeDisplayView(DataColumnBase dataColumn, SfLabel view)
        {
            if (dataColumn == null || view == null)
            {
                return;
            }
            view.Text = dataColumn.DisplayText;
            view.HorizontalTextAlignment = dataColumn.GridColumn?.TextAlignment ?? TextAlignment.Start;
            view.VerticalTextAlignment = TextAlignment.Center;
        }
    }
}
