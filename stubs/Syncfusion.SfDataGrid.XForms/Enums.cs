// Stand-in for Syncfusion.SfDataGrid.XForms (not served by any registry here): the option enums
// that the app sets on SfDataGrid and its columns.
namespace Syncfusion.SfDataGrid.XForms
{
    /// <summary>How columns without an explicit Width are sized; None on a column means "as the grid".</summary>
    public enum ColumnSizer
    {
        None,
        Auto,
        Star
    }

    public enum SortingMode
    {
        None,
        Single,
        Multiple
    }

    public enum SelectionMode
    {
        None,
        Single,
        Extended
    }

    public enum NavigationMode
    {
        Cell,
        Row
    }

    public enum ScrollingMode
    {
        PixelLine
    }

    public enum VerticalOverScrollMode
    {
        Bounce,
        None
    }
}
