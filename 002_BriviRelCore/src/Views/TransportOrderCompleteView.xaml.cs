using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    /// <summary>The orders waiting at their station, each on its card (leave the station, change, delete).</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransportOrderCompleteView : ContentView
    {
        public TransportOrderCompleteView()
        {
            InitializeComponent();
        }
    }
}
