/*
 * Builds a page whose search entry gets its placeholder text from a resource string.
 */
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class MyVideoTab : ContentPage
    {
        public MyVideoTab()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates entrySearch from the XAML markup.
            entrySearch.Placeholder = BriviRel.Core.Resources.MobileResource.Online_Label_SeachVehicle2;
        }
    }
}
