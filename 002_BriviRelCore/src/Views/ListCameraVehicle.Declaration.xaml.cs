using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace BriviRel.Core.Views {
    public partial class ListCameraVehicle : ContentPage {
    }
}
