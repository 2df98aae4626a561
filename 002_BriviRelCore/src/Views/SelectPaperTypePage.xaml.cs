/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectPaperTypePage : ContentPage
    {
        public SelectPaperTypePage()
        {
            // Builds the XAML-declared content; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
