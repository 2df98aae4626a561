using BriviRel.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivityDetailsDetailReportPage : ContentPage
    {
        public ActivityDetailsDetailReportPage()
        {
            // Builds the page from its compiled XAML; named controls stay null until then.
            InitializeComponent();
        }
    }
}
