using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    /// <summary>The tickets an order ran under, each step with its photo.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReplaceOrderHistoryPage : ContentPage
    {
        public ReplaceOrderHistoryPage()
        {
            InitializeComponent();
        }
    }
}
