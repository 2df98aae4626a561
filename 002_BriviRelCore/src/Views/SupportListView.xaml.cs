using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    /// <summary>The support categories of SupportIssuePage (SupportIssueViewModel): search, then open one.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportListView : ContentView
    {
        public SupportListView()
        {
            InitializeComponent();
        }
    }
}
