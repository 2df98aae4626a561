/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportFeePage : ContentPage
    {
        public SupportFeePage()
        {
            // Builds the controls declared in XAML before anything uses them.
            InitializeComponent();
        }
    }
}
