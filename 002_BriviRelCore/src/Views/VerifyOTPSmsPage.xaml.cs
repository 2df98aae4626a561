/*
 * Xamarin.Forms page whose constructor only builds the layout declared in its paired XAML.
 */
using BriviRel.Core.Effects;
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class VerifyOTPSmsPage : ContentPage
    {
        public VerifyOTPSmsPage()
        {
            InitializeComponent();
        }
    }
}
