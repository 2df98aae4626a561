using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    /// <summary>The form that marks an order as gone from its station: the time, the passengers, a photo.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeaveStationPage : ContentPage
    {
        public LeaveStationPage()
        {
            InitializeComponent();
        }
    }
}
