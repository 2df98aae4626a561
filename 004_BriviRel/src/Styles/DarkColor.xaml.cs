/*
 * Backs a compiled XAML resource dictionary that the app head registers under the Dark theme name.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Styles {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class DarkColor : ResourceDictionary {
        
        public DarkColor() {
            this.InitializeComponent();
        }
    }
}
