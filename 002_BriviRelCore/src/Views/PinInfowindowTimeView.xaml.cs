/*
 * Shows a caller-supplied text in a grid-based view, using an empty string when no text is given.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PinInfowindowTimeView : Grid
    {
        public PinInfowindowTimeView(string text = "")
        {
            InitializeComponent();
            txt.Text = text;
        }
    }
}
