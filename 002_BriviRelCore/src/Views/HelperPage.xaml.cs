/*
 * Code-behind for a Xamarin.Forms content page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriviRel.Utilities;
using Xamarin.Essentials;
using BriviRel.Core.Helpers;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelperPage : ContentPage
    {
        public HelperPage()
        {
            // Builds the XAML-defined content; page elements are unavailable until this call
            // returns.
            InitializeComponent();
        }
    }
}
