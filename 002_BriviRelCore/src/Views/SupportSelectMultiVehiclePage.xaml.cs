using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    /// <summary>The choice of the vehicles a support request is about (SupportSelectMultiVehicleViewModel).</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportSelectMultiVehiclePage : ContentPage
    {
        public SupportSelectMultiVehiclePage()
        {
            InitializeComponent();
        }
    }
}
