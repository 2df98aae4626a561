/*
 * A label that shows the given text and, on iOS only, sets its width from the trimmed text length
 * times a factor chosen by length band; other platforms get -1, leaving the width to the layout.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PinInfowindowActiveView : Label
    {
        public PinInfowindowActiveView(string text = "")
        {
            InitializeComponent();

            this.Text = text;
            if (Device.RuntimePlatform == "iOS")
            {
                var length = text.Trim().Length;
                // For example, trimmed length 12 gives 102, length 4 gives 60, and length 7 gives
                // 63.
                if (length >= 10)
                {
                    this.WidthRequest = text.Trim().Length * 8.5;
                }
                else if(length <= 5)
                {
                    this.WidthRequest = text.Trim().Length * 15;
                }
                else
                {
                    this.WidthRequest = text.Trim().Length * 9;
                }
            }
            else
            {
                this.WidthRequest = -1;
            }
        }
    }
}
