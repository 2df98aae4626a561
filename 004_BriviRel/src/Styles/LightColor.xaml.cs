/*
 * Backs a compiled XAML resource dictionary that is merged into the app's resources at startup and
 * registered as the Light palette.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Styles {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class LightColor : ResourceDictionary {
        
        public LightColor() {
            this.InitializeComponent();
        }
    }
}
