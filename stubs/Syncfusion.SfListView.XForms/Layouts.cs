// Stand-in for Syncfusion.SfListView.XForms (not served by any registry here): the layout
// managers that decide whether SfListView shows its items one per row or in a grid.
namespace Syncfusion.ListView.XForms
{
    public abstract class LayoutBase
    {
    }

    /// <summary>One item per row (per column when the list is horizontal).</summary>
    public class LinearLayout : LayoutBase
    {
    }

    /// <summary>SpanCount items side by side per row.</summary>
    public class GridLayout : LayoutBase
    {
        public int SpanCount { get; set; } = 2;
    }
}
