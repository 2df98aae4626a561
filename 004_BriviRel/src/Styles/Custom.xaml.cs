/*
 * Backs a build-time compiled XAML resource dictionary whose constructor fills it by calling
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Styles {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class Custom : ResourceDictionary {
        
        public Custom() {
            this.InitializeComponent();
        }
    }
}
