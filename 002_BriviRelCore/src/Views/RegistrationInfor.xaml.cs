/*
 * Code-behind for a Xamarin.Forms content view whose XAML layout is compiled at build time.
 */
namespace BriviRel.Core.Views {
    
    
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class RegistrationInfor : global::Xamarin.Forms.ContentView {
        
        public RegistrationInfor() {
            // Builds the XAML-defined content; skipping it leaves the view empty.
            this.InitializeComponent();
        }
    }
}
