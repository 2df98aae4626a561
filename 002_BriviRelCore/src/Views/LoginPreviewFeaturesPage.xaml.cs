/*
 * Popup page that, once its list view has loaded, sets the list's height to the total extent of
 * its content plus a margin, so the list is sized to its items.
 */
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Rg.Plugins.Popup.Pages;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPreviewFeaturesPage : PopupPage
    {
        public LoginPreviewFeaturesPage()
        {
            InitializeComponent();
        }

        private void SfListView_Loaded(object sender, ListViewLoadedEventArgs e)
        {
            var visualContainer = listView.GetVisualContainer();
            // Reads the TotalExtent property by name through reflection on the container's runtime
            // type.
            var extend = visualContainer.GetType().GetRuntimeProperties().FirstOrDefault((PropertyInfo container) => container.Name == "TotalExtent")
                .GetValue(visualContainer);
            // The value must be a boxed double for this cast; for example, an extent of 300 gives
            // a requested height of 310.
            listView.HeightRequest = (double) extend + 10;
        }
    }
}
