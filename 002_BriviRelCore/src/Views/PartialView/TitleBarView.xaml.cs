/*
 * Code-behind for a reusable content view whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views.PartialView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TitleBarView : ContentView
    {
        public TitleBarView()
        {
            // Builds the XAML-declared children; without this call the view would stay empty.
            InitializeComponent();
        }
    }
}
