// Stand-in for Syncfusion.SfDataGrid.XForms (not served by any registry here): grid styles; the
// border widths of DefaultStyle become the spacing between cells and under the header.
namespace Syncfusion.SfDataGrid.XForms
{
    public class DataGridStyle
    {
    }

    public class DefaultStyle : DataGridStyle
    {
        public double GridCellBorderWidth { get; set; } = 1;

        public double HeaderCellBorderWidth { get; set; } = 1;
    }
}
