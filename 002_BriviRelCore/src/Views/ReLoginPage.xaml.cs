/*
 * Xamarin.Forms content page whose layout is defined in XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReLoginPage : ContentPage
    {
        public ReLoginPage()
        {
            // Builds the XAML-declared controls, so named elements are usable only after this
            // call.
            InitializeComponent();
        }
    }


}
