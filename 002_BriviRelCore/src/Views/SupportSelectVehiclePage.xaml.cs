using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    /// <summary>The choice of the one vehicle a plate change is asked for (SupportSelectVehicleViewModel).</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportSelectVehiclePage : ContentPage
    {
        public SupportSelectVehiclePage()
        {
            InitializeComponent();
        }
    }
}
