/*
 * Code-behind for a reusable view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FollowPaperTypeTab : ContentView
    {
        public FollowPaperTypeTab()
        {
            // Loads the controls declared in the paired XAML; without it the view stays empty.
            InitializeComponent();
        }
    }
}
