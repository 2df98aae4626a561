/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeLanguage : ContentPage
    {
        public ChangeLanguage()
        {
            // Builds the controls declared in XAML; named elements are usable only afterward.
            InitializeComponent();
        }
    }
}
