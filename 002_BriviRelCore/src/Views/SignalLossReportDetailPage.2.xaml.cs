using BriviRel.Core.Interfaces;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignalLossReportDetailPage : ContentPage
    {
        public SignalLossReportDetailPage()
        {
            // Builds the XAML layout; its bindings stay empty until a BindingContext supplies
            // Title and SelectedSignalLoss.
            InitializeComponent();
        }
    }
}
