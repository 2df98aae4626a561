using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    /// <summary>The form of an order's passenger count on the way, with a photo and where the vehicle is.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CountPassengerPage : ContentPage
    {
        public CountPassengerPage()
        {
            InitializeComponent();
        }
    }
}
