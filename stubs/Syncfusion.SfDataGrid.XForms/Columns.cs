// Stand-in for Syncfusion.SfDataGrid.XForms (not served by any registry here): grid columns. A
// column maps a record property (MappingName) to a header and a cell; template columns build
// those views from DataTemplates, a plain (text) column shows the property's text in its Format.
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms
{
    public class GridColumn
    {
        private string headerText;
        private double width = double.NaN;

        public string MappingName { get; set; }

        /// <summary>Defaults to MappingName.</summary>
        public string HeaderText
        {
            get { return headerText ?? MappingName; }
            set { headerText = value; }
        }

        public DataTemplate HeaderTemplate { get; set; }

        /// <summary>The .NET format of the cell text, e.g. "dd/MM/yyyy" or "0.##".</summary>
        public string Format { get; set; }

        public ColumnSizer ColumnSizer { get; set; }

        public TextAlignment TextAlignment { get; set; } = TextAlignment.Start;

        /// <summary>A fixed width; when unset the grid's or the column's ColumnSizer decides.</summary>
        public double Width
        {
            get { return width; }
            set { width = value; }
        }

        internal virtual DataTemplate GetCellTemplate()
        {
            return null;
        }
    }

    public class GridTextColumn : GridColumn
    {
    }

    public class GridTemplateColumn : GridColumn
    {
        public DataTemplate CellTemplate { get; set; }

        internal override DataTemplate GetCellTemplate()
        {
            return CellTemplate;
        }
    }

    public class DataGridTemplateColumn : GridColumn
    {
        public DataTemplate CellTemplate { get; set; }

        internal override DataTemplate GetCellTemplate()
        {
            return CellTemplate;
        }
    }
}
