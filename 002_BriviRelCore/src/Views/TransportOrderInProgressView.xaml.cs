using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    /// <summary>The orders on the way, each on its card (count the passengers, return to the station, replace the ticket, its history).</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransportOrderInProgressView : ContentView
    {
        public TransportOrderInProgressView()
        {
            InitializeComponent();
        }
    }
}
