using Xamarin.Forms;

namespace BriviRel.Core.Controls
{
    /// <summary>The app's tabbed page: the main shell and the tabbed screens derive from it.</summary>
    public class TabbedPageEx : TabbedPage
    {
    }
}
