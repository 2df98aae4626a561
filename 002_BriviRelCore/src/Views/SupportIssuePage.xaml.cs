/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using BriviRel.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportIssuePage : ContentPage
    {
        public SupportIssuePage()
        {
            // Builds the XAML-defined controls, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
