/*
 * Frame-based view whose layout comes from its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class OrderGoingDataTemlateView : Frame
    {
        public OrderGoingDataTemlateView()
        {
            // Builds the XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
