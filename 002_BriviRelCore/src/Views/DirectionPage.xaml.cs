/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DirectionPage : ContentPage
    {
        public DirectionPage()
        {
            // Loads the XAML-declared content; without this call the page stays empty.
            InitializeComponent();
        }
    }
}
