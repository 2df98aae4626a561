// Stand-in for Syncfusion.SfListView.XForms (not served by any registry here): the busy spinner
// put in load-more templates; the app binds it through ActivityIndicator's properties.
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public class LoadMoreIndicator : ActivityIndicator
    {
    }
}
