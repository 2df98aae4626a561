/*
 * Code-behind for a Xamarin.Forms page whose layout comes from paired XAML.
 */
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class AlertMaskDetailPage : ContentPage
    {
        public AlertMaskDetailPage()
        {
            // Builds the XAML-declared controls; named elements are null before this.
            InitializeComponent();
        }
    }
}
