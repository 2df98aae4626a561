/*
 * Code-behind for a XAML view built on PancakeView, with its markup compiled ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DirectionInfoForRouteView : Xamarin.Forms.PancakeView.PancakeView
    {
        public DirectionInfoForRouteView()
        {
            // Builds the view's child elements from the compiled XAML markup.
            InitializeComponent();
        }
    }
}
