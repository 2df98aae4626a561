/*
 * Xamarin.Forms page for transport order listings, with its layout defined in XAML compiled at
 * build time.
 */
using BriviRel.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransportOrderListingPage : ContentPage
    {
        private TransportOrderListingViewModel vm;

        public TransportOrderListingPage()
        {
            // Builds the page's controls from that XAML.
            InitializeComponent();
        }
    }
}
