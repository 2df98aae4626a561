/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComboboxMultiSelectPage : ContentPage
    {
        public ComboboxMultiSelectPage()
        {
            // Builds the XAML-declared controls; named element fields stay null before this call.
            InitializeComponent ();
        }
    }
}
