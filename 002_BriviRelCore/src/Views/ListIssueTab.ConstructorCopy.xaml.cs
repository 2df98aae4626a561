/*
 * Builds the ListIssueTab view by loading its compiled XAML layout; the constructor does nothing
 * else.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.ViewModels;
using BriviRel.Entities;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListIssueTab : ContentView
    {
        public ListIssueTab()
        {
            // Named XAML elements stay null until this call creates them.
            InitializeComponent();
        }
    }
}
