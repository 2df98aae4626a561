using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    /// <summary>A vehicle's detail without a camera: the status and device tabs (GroupListVehicleViewModel.GoDetailPage).</summary>
    public partial class VehicleDetailPage : ContentPage
    {
        public VehicleDetailPage()
        {
            InitializeComponent();
        }
    }
}
