using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace BriviRel.Core.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListCameraVehicle : ContentPage {
    }
}
