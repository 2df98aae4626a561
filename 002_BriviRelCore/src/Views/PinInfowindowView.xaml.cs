/*
 * A label that shows the given text and, on iOS only, sets its width from the trimmed text length.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PinInfowindowView : Label
    {
        public PinInfowindowView(string text = "")
        {
            InitializeComponent();
            this.Text = text;
            if (Device.RuntimePlatform == Device.iOS)
            {
                var length = text.Trim().Length;
                // Width per character shrinks as text grows: 2 characters give 30, 7 give 63, 12
                // give 102, and blank text gives 0.
                if (length >= 10)
                {
                    WidthRequest = text.Trim().Length * 8.5;
                }
                else if (length <= 5)
                {
                    WidthRequest = text.Trim().Length * 15;
                }
                else
                {
                    WidthRequest = text.Trim().Length * 9;
                }
            }
            else
            {
                // -1 is the default request, so the layout sizes the label.
                WidthRequest = -1;
            }
        }
    }
}
