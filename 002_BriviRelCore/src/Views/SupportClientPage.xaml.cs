using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    /// <summary>
    /// Customer support as the title bar and the menu open it: the support categories
    /// (SupportIssueViewModel), each opening its guidance or the request form.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportClientPage : ContentPage
    {
        public SupportClientPage()
        {
            InitializeComponent();
        }
    }
}
