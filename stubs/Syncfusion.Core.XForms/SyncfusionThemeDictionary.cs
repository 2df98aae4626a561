// Stand-in for Syncfusion.Core.XForms (not served by any registry here): the theme dictionary is a
// plain ResourceDictionary; the app only merges its own keys into it.
using Xamarin.Forms;

namespace Syncfusion.XForms.Themes
{
    public class SyncfusionThemeDictionary : ResourceDictionary
    {
    }
}
