/*
 * Code-behind for a compiled XAML page that builds its controls, then sets the search entry's
 * placeholder text from MobileResource.
 */
using BriviRel.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuaroVoTab : ContentPage
    {
        public QuaroVoTab()
        {
            InitializeComponent();
            // Must come after InitializeComponent, which creates entrySearch from the XAML.
            entrySearch.Placeholder = MobileResource.Online_Label_SeachVehicle2;
        }
    }
}
