// Stand-in for Syncfusion.SfListView.XForms (not served by any registry here): the option enums
// that the app sets on SfListView.
namespace Syncfusion.ListView.XForms
{
    public enum AutoFitMode
    {
        None,
        Height,
        DynamicHeight
    }

    public enum SelectionMode
    {
        None,
        Single,
        SingleDeselect,
        Multiple
    }

    public enum TouchGesture
    {
        Tap
    }

    public enum LoadMoreOption
    {
        None,
        Manual,
        Auto,
        AutoOnScroll
    }

    public enum Orientation
    {
        Vertical,
        Horizontal
    }

    public enum ItemsSourceChangeCachingStrategy
    {
        RecycleItems,
        ClearItems
    }

    public enum CachingStrategy
    {
        CreateNewTemplate,
        RecycleTemplate
    }
}
