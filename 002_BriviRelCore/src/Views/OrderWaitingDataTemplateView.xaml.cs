
/*
 * Frame-based view whose layout is defined in its XAML, which is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderWaitingDataTemplateView : Frame
    {
        public OrderWaitingDataTemplateView()
        {
            // Loads the compiled XAML content into this frame.
            InitializeComponent();
        }
    }
}
