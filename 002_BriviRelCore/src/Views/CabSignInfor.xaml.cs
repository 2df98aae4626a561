/*
 * Code-behind for a Xamarin.Forms view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CabSignInfor : ContentView
    {
        public CabSignInfor()
        {
            // Builds the XAML layout; named elements are null before this.
            InitializeComponent();
        }
    }
}
