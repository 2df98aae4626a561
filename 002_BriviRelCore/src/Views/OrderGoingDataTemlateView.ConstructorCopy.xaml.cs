/*
 * Builds a Xamarin.Forms frame whose content comes from companion XAML markup.
 */
using BriviRel.Core.Helpers;
using Syncfusion.SfChart.XForms;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class OrderGoingDataTemlateView : Frame
    {
        public OrderGoingDataTemlateView()
        {
            // Named XAML elements stay null until this call loads the markup.
            InitializeComponent();
        }
    }
}
