/*
 * Builds this page from its XAML markup at runtime, then stores the element named "root" in a
 * field.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class SupportDetailPage : global::Xamarin.Forms.ContentPage
    {
    	
    	[global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.ContentPage root;
        
        private void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(SupportDetailPage));
            // This must follow LoadFromXaml, which registers the names; otherwise root stays null.
            root = this.FindByName<global::Xamarin.Forms.ContentPage>("root");
        }
    }
}
